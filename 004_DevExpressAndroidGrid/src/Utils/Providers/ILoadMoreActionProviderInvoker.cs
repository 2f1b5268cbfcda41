/*
 * Lets managed code call sendLoadMore on a Java LoadMoreActionProvider through a wrapped JNI
 * handle, and lets Java call SendLoadMore on a managed implementation. SendLoadMore finds the
 * method by name and signature in the shared static cache and invokes it on the wrapped object.
 * The handler getter lazily caches a delegate to n_SendLoadMore, which maps the Java this-handle
 * back to its managed object and forwards the call. No arguments or results cross the boundary in
 * either direction.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.mivafen.utils.providers']/interface[@name='LoadMoreActionProvider']"
	[global::Android.Runtime.Register ("com/devexpress/mivafen/utils/providers/LoadMoreActionProvider", DoNotGenerateAcw=true)]
	internal class ILoadMoreActionProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.ILoadMoreActionProvider {

		/// <summary>
		/// Shared by every instance; caches the Java interface class and the method ID that
		/// SendLoadMore uses.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_LoadMoreActionProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/LoadMoreActionProvider", typeof (ILoadMoreActionProviderInvoker));

		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_utils_providers_LoadMoreActionProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_LoadMoreActionProvider; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_LoadMoreActionProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_LoadMoreActionProvider.ManagedPeerType; }
		}

		/// <summary>
		/// transfer states whether this wrapper takes ownership of handle and later releases it, or
		/// leaves it with the caller.
		/// </summary>
		public ILoadMoreActionProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_sendLoadMore_SendLoadMore_V;
		/// <summary>
		/// Creates the delegate on the first request and returns the same one afterwards.
		/// </summary>
		static Delegate GetSendLoadMoreHandler ()
		{
			if (cb_sendLoadMore_SendLoadMore_V == null)
				cb_sendLoadMore_SendLoadMore_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SendLoadMore);
			return cb_sendLoadMore_SendLoadMore_V;
		}

		/// <summary>
		/// Java-to-managed entry: the this-handle is borrowed from the JNI call, hence
		/// DoNotTransfer, and must resolve to a managed ILoadMoreActionProvider.
		/// </summary>
		static void n_SendLoadMore (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ILoadMoreActionProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ILoadMoreActionProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SendLoadMore ();
		}

		public unsafe void SendLoadMore ()
		{
			// ()V means no parameters and a void result; a mismatch with the Java declaration
			// makes the method lookup fail.
			const string __id = "sendLoadMore.()V";
			_members_com_devexpress_mivafen_utils_providers_LoadMoreActionProvider.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

	}
}
