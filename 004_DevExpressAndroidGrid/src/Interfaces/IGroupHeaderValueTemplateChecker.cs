/*
 * Reports whether a group row has a value template, through a single Java method that takes an int
 * and returns a boolean. Outgoing calls wrap a Java implementation and invoke that method
 * virtually. Incoming calls from Java use a cached delegate that locates the managed implementer
 * and returns its result. No object arguments cross the boundary, so no wrapper has to be kept
 * alive.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Interfaces {
	/// <summary>
	/// This binds an existing Java interface, so the build generates no Java class for it.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/mivafen/interfaces/GroupHeaderValueTemplateChecker", DoNotGenerateAcw=true)]
	interface IGroupHeaderValueTemplateChecker : global::Java.Interop.IJavaPeerable
	{
		
		/// <summary>
		/// The connector string ties Java's hasGroupRowValueTemplate to the invoker's handler
		/// method for managed implementations.
		/// </summary>
		[global::Android.Runtime.Register ("hasGroupRowValueTemplate", "(I)Z", "GetHasGroupRowValueTemplate_IHandler:DevExpress.Android.Grid.Interfaces.IGroupHeaderValueTemplateCheckerInvoker, MivaFen.a")]
		bool HasGroupRowValueTemplate (int p0);
	}

	[global::Android.Runtime.Register ("com/devexpress/mivafen/interfaces/GroupHeaderValueTemplateChecker", DoNotGenerateAcw=true)]
	internal class IGroupHeaderValueTemplateCheckerInvoker : global::Java.Lang.Object, IGroupHeaderValueTemplateChecker {
		/// <summary>
		/// One shared instance resolves and caches the method ID.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_interfaces_GroupHeaderValueTemplateChecker = new XAPeerMembers ("com/devexpress/mivafen/interfaces/GroupHeaderValueTemplateChecker", typeof (IGroupHeaderValueTemplateCheckerInvoker));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {return _members_com_devexpress_mivafen_interfaces_GroupHeaderValueTemplateChecker;}
		}

		/// <summary>
		/// Wraps a Java reference that already exists. The transfer value decides whether this
		/// wrapper takes over that reference.
		/// </summary>
		public IGroupHeaderValueTemplateCheckerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static IntPtr java_class_ref {
			get {
				return _members_com_devexpress_mivafen_interfaces_GroupHeaderValueTemplateChecker.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_interfaces_GroupHeaderValueTemplateChecker.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_interfaces_GroupHeaderValueTemplateChecker.ManagedPeerType; }
		}

		/// <summary>
		/// Null until the first handler request. After that, the same delegate is returned each
		/// time.
		/// </summary>
		static Delegate cb_hasGroupRowValueTemplate_HasGroupRowValueTemplate_I_Z;
#pragma warning disable 0169
		/// <summary>
		/// The delegate takes JNI environment, Java this and the int, and returns a bool to Java.
		/// </summary>
		static Delegate GetHasGroupRowValueTemplate_IHandler ()
		{
			if (cb_hasGroupRowValueTemplate_HasGroupRowValueTemplate_I_Z == null)
				cb_hasGroupRowValueTemplate_HasGroupRowValueTemplate_I_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, bool>) n_HasGroupRowValueTemplate_I);
			return cb_hasGroupRowValueTemplate_HasGroupRowValueTemplate_I_Z;
		}

		/// <summary>
		/// Runs on calls from Java. The managed implementer's answer becomes the Java boolean
		/// result.
		/// </summary>
		static bool n_HasGroupRowValueTemplate_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DevExpress.Android.Grid.Interfaces.IGroupHeaderValueTemplateChecker __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Interfaces.IGroupHeaderValueTemplateChecker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasGroupRowValueTemplate (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The int is the only argument and is copied by value into the JNI slot.
		/// </summary>
		public unsafe bool HasGroupRowValueTemplate (int p0)
		{
			const string __id = "hasGroupRowValueTemplate.(I)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			// Makes a virtual call on the wrapped Java object, so that object's own implementation
			// answers.
			var __rm = _members_com_devexpress_mivafen_interfaces_GroupHeaderValueTemplateChecker.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			return __rm;
		}

	}
}
