/*
 * Answers, through one boolean JNI method that takes an int, whether a group row has a summary
 * template, in both directions between managed and Java code. Managed callers go through the
 * invoker, which passes the int by value and returns Java's boolean. Java calls into a managed
 * implementer through a cached delegate, which resolves the receiver and returns its answer.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Interfaces {
	/// <summary>
	/// The Java interface already exists, so no Java wrapper class is generated for this type.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/mivafen/interfaces/GroupHeaderSummaryTemplateChecker", DoNotGenerateAcw=true)]
	interface IGroupHeaderSummaryTemplateChecker : global::Java.Interop.IJavaPeerable
	{
		
		/// <summary>
		/// The signature (I)Z means one int parameter and a boolean result. The connector named
		/// here supplies the callback for managed implementers.
		/// </summary>
		[global::Android.Runtime.Register ("hasGroupRowSummaryTemplate", "(I)Z", "GetHasGroupRowSummaryTemplate_IHandler:DevExpress.Android.Grid.Interfaces.IGroupHeaderSummaryTemplateCheckerInvoker, MivaFen.a")]
		bool HasGroupRowSummaryTemplate (int p0);
	}

	[global::Android.Runtime.Register ("com/devexpress/mivafen/interfaces/GroupHeaderSummaryTemplateChecker", DoNotGenerateAcw=true)]
	internal class IGroupHeaderSummaryTemplateCheckerInvoker : global::Java.Lang.Object, IGroupHeaderSummaryTemplateChecker {
		/// <summary>
		/// Shared lookup for the one method ID this wrapper uses.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_interfaces_GroupHeaderSummaryTemplateChecker = new XAPeerMembers ("com/devexpress/mivafen/interfaces/GroupHeaderSummaryTemplateChecker", typeof (IGroupHeaderSummaryTemplateCheckerInvoker));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {return _members_com_devexpress_mivafen_interfaces_GroupHeaderSummaryTemplateChecker;}
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java reference. The transfer value decides who
		/// owns the handle.
		/// </summary>
		public IGroupHeaderSummaryTemplateCheckerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static IntPtr java_class_ref {
			get {
				return _members_com_devexpress_mivafen_interfaces_GroupHeaderSummaryTemplateChecker.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_interfaces_GroupHeaderSummaryTemplateChecker.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_interfaces_GroupHeaderSummaryTemplateChecker.ManagedPeerType; }
		}

		/// <summary>
		/// Stays null until the runtime first requests the callback, then stays cached.
		/// </summary>
		static Delegate cb_hasGroupRowSummaryTemplate_HasGroupRowSummaryTemplate_I_Z;
#pragma warning disable 0169
		/// <summary>
		/// The Func shape is JNI environment, Java this, the int argument, and a bool result that
		/// goes back to Java.
		/// </summary>
		static Delegate GetHasGroupRowSummaryTemplate_IHandler ()
		{
			if (cb_hasGroupRowSummaryTemplate_HasGroupRowSummaryTemplate_I_Z == null)
				cb_hasGroupRowSummaryTemplate_HasGroupRowSummaryTemplate_I_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, bool>) n_HasGroupRowSummaryTemplate_I);
			return cb_hasGroupRowSummaryTemplate_HasGroupRowSummaryTemplate_I_Z;
		}

		/// <summary>
		/// Java enters here. The int arrives unchanged, and the managed answer is returned directly
		/// as the Java boolean.
		/// </summary>
		static bool n_HasGroupRowSummaryTemplate_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DevExpress.Android.Grid.Interfaces.IGroupHeaderSummaryTemplateChecker __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Interfaces.IGroupHeaderSummaryTemplateChecker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasGroupRowSummaryTemplate (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Unlike the visitor overloads, this takes only a primitive argument, so nothing needs a
		/// KeepAlive or a try/finally.
		/// </summary>
		public unsafe bool HasGroupRowSummaryTemplate (int p0)
		{
			const string __id = "hasGroupRowSummaryTemplate.(I)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			// Looks up the method by name and signature, then calls it virtually on the wrapped
			// Java object.
			var __rm = _members_com_devexpress_mivafen_interfaces_GroupHeaderSummaryTemplateChecker.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			return __rm;
		}

	}
}
