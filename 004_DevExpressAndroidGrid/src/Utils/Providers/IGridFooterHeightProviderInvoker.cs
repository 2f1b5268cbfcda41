/*
 * Connects the Java footer-height provider interface to managed code in both directions for two
 * getters, the boolean FixedFooterHeight and the integer FooterHeight. Managed reads go to the
 * Java object through the static peer-members object. Java calls into a managed implementation
 * arrive through the static n_ methods, whose delegates the Get*Handler methods create lazily.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {
	[global::Android.Runtime.RegisterAttribute("com/devexpress/mivafen/utils/providers/GridFooterHeightProvider", DoNotGenerateAcw=true)]
	internal class IGridFooterHeightProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.IGridFooterHeightProvider {
		/// <summary>
		/// Bound to the Java interface by name; the overrides below and both outgoing calls find
		/// the Java class and its getters through it.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_GridFooterHeightProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/GridFooterHeightProvider", typeof (IGridFooterHeightProviderInvoker));
		static IntPtr java_class_ref {
			get {
				return _members_com_devexpress_mivafen_utils_providers_GridFooterHeightProvider.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_GridFooterHeightProvider; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_GridFooterHeightProvider.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_GridFooterHeightProvider.ManagedPeerType; }
		}

		public IGridFooterHeightProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_getFixedFooterHeight_GetFixedFooterHeight_Z;
		/// <summary>
		/// Builds the delegate once and keeps it in the static field; _JniMarshal_PP_Z matches
		/// n_GetFixedFooterHeight's (env, this) to bool shape.
		/// </summary>
		static Delegate GetGetFixedFooterHeightHandler ()
		{
			if (cb_getFixedFooterHeight_GetFixedFooterHeight_Z == null)
				cb_getFixedFooterHeight_GetFixedFooterHeight_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetFixedFooterHeight);
			return cb_getFixedFooterHeight_GetFixedFooterHeight_Z;
		}

		/// <summary>
		/// Entry point when Java calls the getter on a managed implementation; the borrowed
		/// this-reference is looked up without taking ownership.
		/// </summary>
		static bool n_GetFixedFooterHeight (IntPtr jnienv, IntPtr native__this)
		{
			Utils.Providers.IGridFooterHeightProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IGridFooterHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FixedFooterHeight;
		}

		/// <summary>
		/// Uses the Boolean invoke variant because the JNI signature ends in Z, the boolean return
		/// type.
		/// </summary>
		public unsafe bool FixedFooterHeight {
			get {
				const string __id = "getFixedFooterHeight.()Z";
				return _members_com_devexpress_mivafen_utils_providers_GridFooterHeightProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		static Delegate cb_getFooterHeight_GetFooterHeight_I;
		static Delegate GetGetFooterHeightHandler ()
		{
			if (cb_getFooterHeight_GetFooterHeight_I == null)
				cb_getFooterHeight_GetFooterHeight_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFooterHeight);
			return cb_getFooterHeight_GetFooterHeight_I;
		}

		static int n_GetFooterHeight (IntPtr jnienv, IntPtr native__this)
		{
			Utils.Providers.IGridFooterHeightProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IGridFooterHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FooterHeight;
		}

		public unsafe int FooterHeight {
			get {
				const string __id = "getFooterHeight.()I";
				return _members_com_devexpress_mivafen_utils_providers_GridFooterHeightProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}
	}
}
