/*
 * Lets managed code and Java code call each other through one Java column-visitor interface, which
 * has a visit overload for each of five column model types. Outgoing calls go through
 * IColumnVisitorInvoker, which wraps a Java object that implements the interface. Each overload
 * packs its column argument into a JNI argument and makes a virtual call on that object. Incoming
 * calls take the other path: the runtime asks a Get…Handler method for a cached delegate, and that
 * delegate's n_ method resolves the managed receiver and argument and calls the matching Visit.
 * All calls share one static JniPeerMembers instance, which finds method IDs by name and
 * signature.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Interfaces {
	/// <summary>
	/// DoNotGenerateAcw tells the build not to emit a Java wrapper class for this type, because the
	/// Java interface named here already exists. Managed classes that implement it are bound to
	/// that Java interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/mivafen/interfaces/IColumnVisitor", DoNotGenerateAcw=true)]
	interface IColumnVisitor : global::Java.Interop.IJavaPeerable
	{
		
		/// <summary>
		/// The third argument names a connector method and the type and assembly that hold it. The
		/// runtime calls that method to get the native callback when a managed class implementing
		/// this interface is called from Java. Java tells the overloads apart only by the parameter
		/// type in the signature. On the managed side, the compiler picks the overload from the
		/// argument's static type.
		/// </summary>
		[global::Android.Runtime.Register ("visit", "(Lcom/devexpress/mivafen/models/columns/CheckBoxColumnModel;)V", "GetVisit_Lcom_devexpress_mivafen_models_columns_CheckBoxColumnModel_Handler:DevExpress.Android.Grid.Interfaces.IColumnVisitorInvoker, MivaFen.a")]
		void Visit (DevExpress.Android.Grid.Models.Columns.CheckBoxColumnModel p0);
	
		
		[global::Android.Runtime.Register ("visit", "(Lcom/devexpress/mivafen/models/columns/GridColumnModel;)V", "GetVisit_Lcom_devexpress_mivafen_models_columns_GridColumnModel_Handler:DevExpress.Android.Grid.Interfaces.IColumnVisitorInvoker, MivaFen.a")]
		void Visit (DevExpress.Android.Grid.Models.Columns.GridColumnModel p0);
	
		
		[global::Android.Runtime.Register ("visit", "(Lcom/devexpress/mivafen/models/columns/ImageColumnModel;)V", "GetVisit_Lcom_devexpress_mivafen_models_columns_ImageColumnModel_Handler:DevExpress.Android.Grid.Interfaces.IColumnVisitorInvoker, MivaFen.a")]
		void Visit (DevExpress.Android.Grid.Models.Columns.ImageColumnModel p0);
	
		
		[global::Android.Runtime.Register ("visit", "(Lcom/devexpress/mivafen/models/columns/TemplateColumnModel;)V", "GetVisit_Lcom_devexpress_mivafen_models_columns_TemplateColumnModel_Handler:DevExpress.Android.Grid.Interfaces.IColumnVisitorInvoker, MivaFen.a")]
		void Visit (DevExpress.Android.Grid.Models.Columns.TemplateColumnModel p0);
	
		
		/// <summary>
		/// The connector named here must exist on the invoker with exactly this name, or
		/// registering the callback fails for this overload.
		/// </summary>
		[global::Android.Runtime.Register ("visit", "(Lcom/devexpress/mivafen/models/columns/TextColumnModelBase;)V", "GetVisit_Lcom_devexpress_mivafen_models_columns_TextColumnModelBase_Handler:DevExpress.Android.Grid.Interfaces.IColumnVisitorInvoker, MivaFen.a")]
		void Visit (DevExpress.Android.Grid.Models.Columns.TextColumnModelBase p0);
	}

	[global::Android.Runtime.Register ("com/devexpress/mivafen/interfaces/IColumnVisitor", DoNotGenerateAcw=true)]
	internal class IColumnVisitorInvoker : global::Java.Lang.Object, IColumnVisitor {
		/// <summary>
		/// Bound to the Java interface name. Every method ID used by the Visit overloads is found
		/// through this instance by a "name.signature" key.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_interfaces_IColumnVisitor = new XAPeerMembers ("com/devexpress/mivafen/interfaces/IColumnVisitor", typeof (IColumnVisitorInvoker));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {return _members_com_devexpress_mivafen_interfaces_IColumnVisitor;}
		}

		/// <summary>
		/// The runtime uses this when it wraps an existing Java reference. The transfer value says
		/// whether this wrapper takes over that reference or leaves it with the caller.
		/// </summary>
		public IColumnVisitorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Gives the JNI class reference of the Java interface, read from the shared peer members.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members_com_devexpress_mivafen_interfaces_IColumnVisitor.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_interfaces_IColumnVisitor.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_interfaces_IColumnVisitor.ManagedPeerType; }
		}

		/// <summary>
		/// Stays null until the runtime first asks for the CheckBoxColumnModel callback. The one
		/// delegate is then reused, so it is not collected while native code holds it.
		/// </summary>
		static Delegate cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_CheckBoxColumnModel__V;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on first use and returns the cached one after that.
		/// JNINativeWrapper.CreateDelegate wraps the n_ method so that exceptions from managed code
		/// are handled by the runtime and do not escape across the native boundary. The Action
		/// shape is JNI environment, Java this, and the single argument.
		/// </summary>
		static Delegate GetVisit_Lcom_devexpress_mivafen_models_columns_CheckBoxColumnModel_Handler ()
		{
			if (cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_CheckBoxColumnModel__V == null)
				cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_CheckBoxColumnModel__V = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Visit_Lcom_devexpress_mivafen_models_columns_CheckBoxColumnModel_);
			return cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_CheckBoxColumnModel__V;
		}

		/// <summary>
		/// Java calls into here when its visit(CheckBoxColumnModel) runs on an object backed by a
		/// managed implementation.
		/// </summary>
		static void n_Visit_Lcom_devexpress_mivafen_models_columns_CheckBoxColumnModel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer is used because both references belong to the current JNI call. The
			// wrapper must not release them.
			global::DevExpress.Android.Grid.Interfaces.IColumnVisitor __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Interfaces.IColumnVisitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DevExpress.Android.Grid.Models.Columns.CheckBoxColumnModel p0 = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Columns.CheckBoxColumnModel> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Interface dispatch sends the call to the managed implementer's own Visit, not to the
			// invoker.
			__this.Visit (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java's visit on the wrapped object.
		/// </summary>
		public unsafe void Visit (global::DevExpress.Android.Grid.Models.Columns.CheckBoxColumnModel p0)
		{
			// The key is the method name, a dot, and the JNI signature. It must match the Java
			// declaration exactly, or the method lookup fails.
			const string __id = "visit.(Lcom/devexpress/mivafen/models/columns/CheckBoxColumnModel;)V";
			try {
				// One argument slot on the stack. This avoids a heap allocation on each call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null column becomes IntPtr.Zero, so Java receives null. The cast reaches the
				// Handle of the bound Java object.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Makes a virtual call through the interface method ID, so the Java object's own
				// implementation runs.
				_members_com_devexpress_mivafen_interfaces_IColumnVisitor.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// After its Handle is read, nothing else keeps p0 alive. Without this, the
				// collector could finalize it and release the handle before the Java call returns.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Callback cache for the GridColumnModel overload. It follows the same lazy pattern as the
		/// CheckBoxColumnModel cache.
		/// </summary>
		static Delegate cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_GridColumnModel__V;
#pragma warning disable 0169
		static Delegate GetVisit_Lcom_devexpress_mivafen_models_columns_GridColumnModel_Handler ()
		{
			if (cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_GridColumnModel__V == null)
				cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_GridColumnModel__V = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Visit_Lcom_devexpress_mivafen_models_columns_GridColumnModel_);
			return cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_GridColumnModel__V;
		}

		/// <summary>
		/// Incoming GridColumnModel visit from Java. The argument is wrapped as GridColumnModel
		/// before the managed Visit is called.
		/// </summary>
		static void n_Visit_Lcom_devexpress_mivafen_models_columns_GridColumnModel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DevExpress.Android.Grid.Interfaces.IColumnVisitor __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Interfaces.IColumnVisitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DevExpress.Android.Grid.Models.Columns.GridColumnModel p0 = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Columns.GridColumnModel> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Visit (p0);
		}
#pragma warning restore 0169

		public unsafe void Visit (global::DevExpress.Android.Grid.Models.Columns.GridColumnModel p0)
		{
			// The signature differs from the other overloads only in the parameter class.
			const string __id = "visit.(Lcom/devexpress/mivafen/models/columns/GridColumnModel;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members_com_devexpress_mivafen_interfaces_IColumnVisitor.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the GridColumnModel wrapper reachable until the JNI call completes, for
				// the same reason as above.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_ImageColumnModel__V;
#pragma warning disable 0169
		/// <summary>
		/// Resolves the ImageColumnModel callback and creates it only once.
		/// </summary>
		static Delegate GetVisit_Lcom_devexpress_mivafen_models_columns_ImageColumnModel_Handler ()
		{
			if (cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_ImageColumnModel__V == null)
				cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_ImageColumnModel__V = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Visit_Lcom_devexpress_mivafen_models_columns_ImageColumnModel_);
			return cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_ImageColumnModel__V;
		}

		static void n_Visit_Lcom_devexpress_mivafen_models_columns_ImageColumnModel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DevExpress.Android.Grid.Interfaces.IColumnVisitor __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Interfaces.IColumnVisitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DevExpress.Android.Grid.Models.Columns.ImageColumnModel p0 = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Columns.ImageColumnModel> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Runs the managed Visit(ImageColumnModel) overload.
			__this.Visit (p0);
		}
#pragma warning restore 0169

		public unsafe void Visit (global::DevExpress.Android.Grid.Models.Columns.ImageColumnModel p0)
		{
			const string __id = "visit.(Lcom/devexpress/mivafen/models/columns/ImageColumnModel;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null is passed through to Java as a null reference, not as an error.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members_com_devexpress_mivafen_interfaces_IColumnVisitor.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_TemplateColumnModel__V;
#pragma warning disable 0169
		/// <summary>
		/// Resolves the TemplateColumnModel callback.
		/// </summary>
		static Delegate GetVisit_Lcom_devexpress_mivafen_models_columns_TemplateColumnModel_Handler ()
		{
			if (cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_TemplateColumnModel__V == null)
				cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_TemplateColumnModel__V = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Visit_Lcom_devexpress_mivafen_models_columns_TemplateColumnModel_);
			return cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_TemplateColumnModel__V;
		}

		static void n_Visit_Lcom_devexpress_mivafen_models_columns_TemplateColumnModel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DevExpress.Android.Grid.Interfaces.IColumnVisitor __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Interfaces.IColumnVisitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DevExpress.Android.Grid.Models.Columns.TemplateColumnModel p0 = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Columns.TemplateColumnModel> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Visit (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Outgoing TemplateColumnModel visit. It marshals like the other overloads.
		/// </summary>
		public unsafe void Visit (global::DevExpress.Android.Grid.Models.Columns.TemplateColumnModel p0)
		{
			const string __id = "visit.(Lcom/devexpress/mivafen/models/columns/TemplateColumnModel;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members_com_devexpress_mivafen_interfaces_IColumnVisitor.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_TextColumnModelBase__V;
#pragma warning disable 0169
		/// <summary>
		/// Resolves the TextColumnModelBase callback.
		/// </summary>
		static Delegate GetVisit_Lcom_devexpress_mivafen_models_columns_TextColumnModelBase_Handler ()
		{
			if (cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_TextColumnModelBase__V == null)
				cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_TextColumnModelBase__V = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Visit_Lcom_devexpress_mivafen_models_columns_TextColumnModelBase_);
			return cb_visit_Visit_Lcom_devexpress_mivafen_models_columns_TextColumnModelBase__V;
		}

		static void n_Visit_Lcom_devexpress_mivafen_models_columns_TextColumnModelBase_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DevExpress.Android.Grid.Interfaces.IColumnVisitor __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Interfaces.IColumnVisitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DevExpress.Android.Grid.Models.Columns.TextColumnModelBase p0 = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Columns.TextColumnModelBase> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Runs the managed Visit(TextColumnModelBase) overload.
			__this.Visit (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Outgoing visit for TextColumnModelBase. Its finally block ensures the KeepAlive happens
		/// even if the Java call throws.
		/// </summary>
		public unsafe void Visit (global::DevExpress.Android.Grid.Models.Columns.TextColumnModelBase p0)
		{
			const string __id = "visit.(Lcom/devexpress/mivafen/models/columns/TextColumnModelBase;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members_com_devexpress_mivafen_interfaces_IColumnVisitor.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

	}

}
