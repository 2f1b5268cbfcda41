/*
 * Lets managed code call a Java object that implements the TotalSummaryViewProviderBase interface,
 * and lets Java call a managed implementation of it. Outgoing calls put their arguments in a small
 * JNI argument array on the stack. They then invoke the abstract Java method through one shared
 * peer-members table. Incoming calls arrive at a static callback, which turns the Java handles
 * back into managed objects, calls the managed interface and returns the view as a local JNI
 * reference.
 */
using System;
using Java.Interop;

using Android.Runtime;
using Android.Views;
using Android.Content;

namespace DevExpress.Android.Grid.Providers {
	[global::Android.Runtime.Register ("com/devexpress/mivafen/providers/TotalSummaryViewProviderBase", DoNotGenerateAcw=true)]
	internal class ITotalSummaryViewProviderBaseInvoker : global::Java.Lang.Object, ITotalSummaryViewProviderBase {

		/// <summary>
		/// Sends the context and the int to the Java method. A null context goes as a zero handle.
		/// The local reference that comes back is wrapped as a managed View, and the wrapper takes
		/// ownership of it.
		/// </summary>
		public unsafe global::Android.Views.View? GetTotalSummaryView (global::Android.Content.Context? p0, int p1)
		{
			// JNI name and signature: the method takes a Context and an int and returns a View.
			const string __id = "getTotalSummaryView.(Landroid/content/Context;I)Landroid/view/View;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				JniObjectReference __result = _members_com_devexpress_mivafen_providers_TotalSummaryViewProviderBase.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the managed context reachable until the Java call returns. Without this,
				// the garbage collector could free the handle that sits in the argument array.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Peer-members table for the Java interface name. The outgoing call and all the class and
		/// type lookups below go through it.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_providers_TotalSummaryViewProviderBase = new XAPeerMembers ("com/devexpress/mivafen/providers/TotalSummaryViewProviderBase", typeof (ITotalSummaryViewProviderBaseInvoker));

		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_providers_TotalSummaryViewProviderBase.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_providers_TotalSummaryViewProviderBase; }
		}

		/// <summary>
		/// Gives the base object the Java class this wrapper is bound to, read from the same table.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_providers_TotalSummaryViewProviderBase.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_providers_TotalSummaryViewProviderBase.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java handle. The transfer value says whether this wrapper takes over
		/// the reference.
		/// </summary>
		public ITotalSummaryViewProviderBaseInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Delegate built on the first request by the handler below and returned again on every
		/// later request.
		/// </summary>
		static Delegate cb_getTotalSummaryView_GetTotalSummaryView_Landroid_content_Context_I_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetGetTotalSummaryView_Landroid_content_Context_IHandler ()
		{
			if (cb_getTotalSummaryView_GetTotalSummaryView_Landroid_content_Context_I_Landroid_view_View_ == null)
				cb_getTotalSummaryView_GetTotalSummaryView_Landroid_content_Context_I_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_L) n_GetTotalSummaryView_Landroid_content_Context_I);
			return cb_getTotalSummaryView_GetTotalSummaryView_Landroid_content_Context_I_Landroid_view_View_;
		}

		/// <summary>
		/// Java-to-managed entry point. DoNotTransfer leaves the incoming references owned by the
		/// Java caller. The managed result goes back to Java as a new local handle.
		/// </summary>
		static IntPtr n_GetTotalSummaryView_Landroid_content_Context_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::DevExpress.Android.Grid.Providers.ITotalSummaryViewProviderBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Providers.ITotalSummaryViewProviderBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetTotalSummaryView (p0, p1));
		}
#pragma warning restore 0169
	
	}
}
