/*
 * Connects the Java header-height provider interface with managed code, exposing a boolean
 * FixedHeaderHeight and an integer HeaderHeight. Outgoing reads call the Java getters by name and
 * signature through the static peer-members object. Incoming Java calls reach a managed
 * implementation through the n_ methods, each with a delegate that is created once and then
 * reused.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {
	[global::Android.Runtime.RegisterAttribute("com/devexpress/mivafen/utils/providers/GridHeaderHeightProvider", DoNotGenerateAcw=true)]
	internal class IGridHeaderHeightProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.IGridHeaderHeightProvider {
		/// <summary>
		/// The single lookup point for the Java header provider type; JniPeerMembers,
		/// ThresholdClass, ThresholdType and both getters all read from it.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_GridHeaderHeightProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/GridHeaderHeightProvider", typeof (IGridHeaderHeightProviderInvoker));
		static IntPtr java_class_ref {
			get {
				return _members_com_devexpress_mivafen_utils_providers_GridHeaderHeightProvider.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_GridHeaderHeightProvider; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_GridHeaderHeightProvider.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_GridHeaderHeightProvider.ManagedPeerType; }
		}

		public IGridHeaderHeightProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_getFixedHeaderHeight_GetFixedHeaderHeight_Z;
		/// <summary>
		/// The first call wraps n_GetFixedHeaderHeight in a delegate and stores it, and later calls
		/// return the stored one.
		/// </summary>
		static Delegate GetGetFixedHeaderHeightHandler ()
		{
			if (cb_getFixedHeaderHeight_GetFixedHeaderHeight_Z == null)
				cb_getFixedHeaderHeight_GetFixedHeaderHeight_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetFixedHeaderHeight);
			return cb_getFixedHeaderHeight_GetFixedHeaderHeight_Z;
		}

		/// <summary>
		/// Java calls in here: the managed object behind native__this is found with DoNotTransfer,
		/// leaving the reference with the caller.
		/// </summary>
		static bool n_GetFixedHeaderHeight (IntPtr jnienv, IntPtr native__this)
		{
			Utils.Providers.IGridHeaderHeightProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IGridHeaderHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FixedHeaderHeight;
		}

		/// <summary>
		/// No arguments are passed, so null stands in for the argument buffer; the Z in the
		/// signature selects the Boolean invoke.
		/// </summary>
		public unsafe bool FixedHeaderHeight {
			get {
				const string __id = "getFixedHeaderHeight.()Z";
				return _members_com_devexpress_mivafen_utils_providers_GridHeaderHeightProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		static Delegate cb_getHeaderHeight_GetHeaderHeight_I;
		static Delegate GetGetHeaderHeightHandler ()
		{
			if (cb_getHeaderHeight_GetHeaderHeight_I == null)
				cb_getHeaderHeight_GetHeaderHeight_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHeaderHeight);
			return cb_getHeaderHeight_GetHeaderHeight_I;
		}

		/// <summary>
		/// Forwards a Java getHeaderHeight call to the managed HeaderHeight property and returns
		/// its int unchanged.
		/// </summary>
		static int n_GetHeaderHeight (IntPtr jnienv, IntPtr native__this)
		{
			Utils.Providers.IGridHeaderHeightProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IGridHeaderHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HeaderHeight;
		}

		public unsafe int HeaderHeight {
			get {
				const string __id = "getHeaderHeight.()I";
				return _members_com_devexpress_mivafen_utils_providers_GridHeaderHeightProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}
	}
}
