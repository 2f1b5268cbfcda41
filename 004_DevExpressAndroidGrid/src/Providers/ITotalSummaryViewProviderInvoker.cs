/*
 * Connects managed code and Java for the TotalSummaryViewProvider interface, which adds
 * canGet(int) to the base getTotalSummaryView. Two peer-members tables are held. The derived
 * interface's table serves canGet and the class and type lookups. getTotalSummaryView is invoked
 * through the base interface's table. For calls from Java, static callbacks with lazily cached
 * delegates turn the Java receiver into a managed ITotalSummaryViewProvider and forward the call
 * to it.
 */
using System;
using Java.Interop;

using Android.Runtime;
using Android.Views;
using Android.Content;

namespace DevExpress.Android.Grid.Providers {
	[global::Android.Runtime.Register ("com/devexpress/mivafen/providers/TotalSummaryViewProvider", DoNotGenerateAcw=true)]
	internal class ITotalSummaryViewProviderInvoker : global::Java.Lang.Object, ITotalSummaryViewProvider, ITotalSummaryViewProviderBase {

		/// <summary>
		/// Passes the int as the only JNI argument and returns the Java boolean directly. There is
		/// no object argument, so unlike the view method it needs no KeepAlive.
		/// </summary>
		public unsafe bool CanGet (int p0)
		{
			const string __id = "canGet.(I)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members_com_devexpress_mivafen_providers_TotalSummaryViewProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			return __rm;
		}

		public unsafe global::Android.Views.View? GetTotalSummaryView (global::Android.Content.Context? p0, int p1)
		{
			const string __id = "getTotalSummaryView.(Landroid/content/Context;I)Landroid/view/View;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// Looked up in the base interface's table rather than the derived one, which
				// matches the base interface name given to that table.
				JniObjectReference __result = _members_com_devexpress_mivafen_providers_TotalSummaryViewProviderBase.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the context's handle valid for the length of the Java call.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Table for the derived Java interface. It serves canGet, JniPeerMembers and both
		/// threshold properties.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_providers_TotalSummaryViewProvider = new XAPeerMembers ("com/devexpress/mivafen/providers/TotalSummaryViewProvider", typeof (ITotalSummaryViewProviderInvoker));
		/// <summary>
		/// Second table, named for the base interface but bound to this invoker type. Only the view
		/// method uses it.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_providers_TotalSummaryViewProviderBase = new XAPeerMembers ("com/devexpress/mivafen/providers/TotalSummaryViewProviderBase", typeof (ITotalSummaryViewProviderInvoker));
		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_providers_TotalSummaryViewProvider.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_providers_TotalSummaryViewProvider; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_providers_TotalSummaryViewProvider.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_providers_TotalSummaryViewProvider.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java handle, with ownership set by transfer.
		/// </summary>
		public ITotalSummaryViewProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Delegate created once by the handler below and then reused.
		/// </summary>
		static Delegate cb_canGet_CanGet_I_Z;
#pragma warning disable 0169
		static Delegate GetCanGet_IHandler ()
		{
			if (cb_canGet_CanGet_I_Z == null)
				cb_canGet_CanGet_I_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_Z) n_CanGet_I);
			return cb_canGet_CanGet_I_Z;
		}

		/// <summary>
		/// Java-to-managed entry for canGet. It resolves the Java receiver without taking its
		/// reference and returns the managed answer as is.
		/// </summary>
		static bool n_CanGet_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Providers.ITotalSummaryViewProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CanGet (p0);
		}

		static Delegate cb_getTotalSummaryView_GetTotalSummaryView_Landroid_content_Context_I_Landroid_view_View_;
		static Delegate GetGetTotalSummaryView_Landroid_content_Context_IHandler ()
		{
			if (cb_getTotalSummaryView_GetTotalSummaryView_Landroid_content_Context_I_Landroid_view_View_ == null)
				cb_getTotalSummaryView_GetTotalSummaryView_Landroid_content_Context_I_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_L) n_GetTotalSummaryView_Landroid_content_Context_I);
			return cb_getTotalSummaryView_GetTotalSummaryView_Landroid_content_Context_I_Landroid_view_View_;
		}

		/// <summary>
		/// Java-to-managed entry for the view method. The context is resolved without taking
		/// ownership.
		/// </summary>
		static IntPtr n_GetTotalSummaryView_Landroid_content_Context_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::DevExpress.Android.Grid.Providers.ITotalSummaryViewProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Providers.ITotalSummaryViewProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Calls through the base interface type, then hands the view back to Java as a new
			// local handle.
			return JNIEnv.ToLocalJniHandle (((global::DevExpress.Android.Grid.Providers.ITotalSummaryViewProviderBase) __this).GetTotalSummaryView (p0, p1));
		}
#pragma warning restore 0169
	
	}
}
