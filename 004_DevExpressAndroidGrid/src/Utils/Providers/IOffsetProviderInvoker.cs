/*
 * Bridges the Java OffsetProvider interface and the managed IOffsetProvider for a single int
 * value. When managed code reads OffsetX, the wrapper calls getOffsetX on the wrapped Java object
 * through the shared static peer-members cache. When Java calls getOffsetX on a managed
 * implementation, the cached delegate routes to n_GetOffsetX. That method finds the managed object
 * for the Java handle and returns its OffsetX.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.mivafen.utils.providers']/interface[@name='OffsetProvider']"
	[global::Android.Runtime.Register ("com/devexpress/mivafen/utils/providers/OffsetProvider", DoNotGenerateAcw=true)]
	internal class IOffsetProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.IOffsetProvider {

		/// <summary>
		/// Static, so all wrappers of this interface share one class lookup and one method-ID
		/// cache.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_OffsetProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/OffsetProvider", typeof (IOffsetProviderInvoker));

		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_utils_providers_OffsetProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_OffsetProvider; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_OffsetProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_OffsetProvider.ManagedPeerType; }
		}

		/// <summary>
		/// transfer decides whether this wrapper takes over the JNI reference in handle or leaves
		/// it with the caller.
		/// </summary>
		public IOffsetProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Null until GetGetOffsetXHandler first runs; after that the same delegate is reused.
		/// </summary>
		static Delegate cb_getOffsetX_GetOffsetX_I;
		static Delegate GetGetOffsetXHandler ()
		{
			if (cb_getOffsetX_GetOffsetX_I == null)
				cb_getOffsetX_GetOffsetX_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetOffsetX);
			return cb_getOffsetX_GetOffsetX_I;
		}

		/// <summary>
		/// Java-to-managed entry: resolves the borrowed this-handle without taking ownership and
		/// returns the managed OffsetX as a JNI int.
		/// </summary>
		static int n_GetOffsetX (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.IOffsetProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IOffsetProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.OffsetX;
		}

		public unsafe int OffsetX {
			get {
				const string __id = "getOffsetX.()I";
				// Each read makes a fresh JNI call; the value is not cached on the managed side.
				return _members_com_devexpress_mivafen_utils_providers_OffsetProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

	}
}
