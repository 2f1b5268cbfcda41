/*
 * Bridges the Java SwipeCacheProvider interface and the managed ISwipeCacheProvider, whose single
 * property hands out a SwipeActionsContainerCache object. When managed code reads it, the wrapper
 * calls getActionsContainerCache on the wrapped Java object and wraps the returned reference in
 * its managed peer. Java calls on a managed implementation go through a lazily cached delegate to
 * n_GetActionsContainerCache, which returns the managed object's cache as a new local JNI
 * reference. Unlike providers that return primitives, both directions here must hand over an
 * object reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.mivafen.utils.providers']/interface[@name='SwipeCacheProvider']"
	[global::Android.Runtime.Register ("com/devexpress/mivafen/utils/providers/SwipeCacheProvider", DoNotGenerateAcw=true)]
	internal class ISwipeCacheProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.ISwipeCacheProvider {

		/// <summary>
		/// Shared by all instances; caches the interface class and the getter's method ID.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_SwipeCacheProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/SwipeCacheProvider", typeof (ISwipeCacheProviderInvoker));

		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_utils_providers_SwipeCacheProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_SwipeCacheProvider; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_SwipeCacheProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_SwipeCacheProvider.ManagedPeerType; }
		}

		/// <summary>
		/// transfer decides whether this wrapper takes over the JNI reference in handle or leaves
		/// it with the caller.
		/// </summary>
		public ISwipeCacheProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_getActionsContainerCache_GetActionsContainerCache_Lcom_devexpress_mivafen_utils_SwipeActionsContainerCache_;
		static Delegate GetGetActionsContainerCacheHandler ()
		{
			// Built on the first request and returned unchanged afterwards.
			if (cb_getActionsContainerCache_GetActionsContainerCache_Lcom_devexpress_mivafen_utils_SwipeActionsContainerCache_ == null)
				cb_getActionsContainerCache_GetActionsContainerCache_Lcom_devexpress_mivafen_utils_SwipeActionsContainerCache_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetActionsContainerCache);
			return cb_getActionsContainerCache_GetActionsContainerCache_Lcom_devexpress_mivafen_utils_SwipeActionsContainerCache_;
		}

		/// <summary>
		/// Java-to-managed entry: resolves the borrowed this-handle to the managed
		/// ISwipeCacheProvider.
		/// </summary>
		static IntPtr n_GetActionsContainerCache (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ISwipeCacheProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ISwipeCacheProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a new local reference to the cache object; that returned
			// reference then belongs to the JNI caller.
			return JNIEnv.ToLocalJniHandle (__this.ActionsContainerCache);
		}

		public unsafe global::DevExpress.Android.Grid.Utils.SwipeActionsContainerCache ActionsContainerCache {
			get {
				// The L…; form names the Java return class; it must match the Java declaration
				// exactly or the lookup fails.
				const string __id = "getActionsContainerCache.()Lcom/devexpress/mivafen/utils/SwipeActionsContainerCache;";
				// TransferLocalRef lets GetObject take over and release the local reference the
				// call returned; the ! asserts a non-null result.
				return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.SwipeActionsContainerCache> (_members_com_devexpress_mivafen_utils_providers_SwipeCacheProvider.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

	}
}
