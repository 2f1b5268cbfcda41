/*
 * Bridges the Java SwipeProvider interface and the managed ISwipeProvider, which expose three
 * boolean switches and two arrays of SwipeButtonModel. Managed reads and calls invoke the matching
 * Java getter on the wrapped object through the one static peer-members cache, converting Java
 * arrays into managed arrays. Java calls on a managed implementation go through lazily cached
 * delegates to n_ methods. These resolve the Java this-handle to the managed object and return its
 * value, building a new Java array for each button list. Every member is a separate JNI call, so
 * the switches and lists are read independently and nothing here keeps them consistent.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.mivafen.utils.providers']/interface[@name='SwipeProvider']"
	[global::Android.Runtime.Register ("com/devexpress/mivafen/utils/providers/SwipeProvider", DoNotGenerateAcw=true)]
	internal class ISwipeProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider {

		/// <summary>
		/// Shared by all instances; caches the interface class and the IDs of all five getters.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_SwipeProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/SwipeProvider", typeof (ISwipeProviderInvoker));

		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_utils_providers_SwipeProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_SwipeProvider; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_SwipeProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_SwipeProvider.ManagedPeerType; }
		}

		/// <summary>
		/// transfer decides whether this wrapper owns and later releases the JNI reference in
		/// handle.
		/// </summary>
		public ISwipeProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Each cb_ field below holds the delegate for one Java method; it is null until its
		/// Get…Handler first runs, and that getter returns the same delegate from then on.
		/// </summary>
		static Delegate cb_getAllowEndFullSwipe_GetAllowEndFullSwipe_Z;
		static Delegate GetGetAllowEndFullSwipeHandler ()
		{
			if (cb_getAllowEndFullSwipe_GetAllowEndFullSwipe_Z == null)
				cb_getAllowEndFullSwipe_GetAllowEndFullSwipe_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetAllowEndFullSwipe);
			return cb_getAllowEndFullSwipe_GetAllowEndFullSwipe_Z;
		}

		/// <summary>
		/// Java-to-managed entry: resolves the borrowed this-handle without taking ownership and
		/// returns the flag as a JNI boolean.
		/// </summary>
		static bool n_GetAllowEndFullSwipe (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AllowEndFullSwipe;
		}

		public unsafe bool AllowEndFullSwipe {
			get {
				// Z means a boolean result with no parameters.
				const string __id = "getAllowEndFullSwipe.()Z";
				return _members_com_devexpress_mivafen_utils_providers_SwipeProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		static Delegate cb_getAllowStartFullSwipe_GetAllowStartFullSwipe_Z;
		static Delegate GetGetAllowStartFullSwipeHandler ()
		{
			if (cb_getAllowStartFullSwipe_GetAllowStartFullSwipe_Z == null)
				cb_getAllowStartFullSwipe_GetAllowStartFullSwipe_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetAllowStartFullSwipe);
			return cb_getAllowStartFullSwipe_GetAllowStartFullSwipe_Z;
		}

		/// <summary>
		/// Same path as n_GetAllowEndFullSwipe, for the start-side flag.
		/// </summary>
		static bool n_GetAllowStartFullSwipe (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AllowStartFullSwipe;
		}

		public unsafe bool AllowStartFullSwipe {
			get {
				const string __id = "getAllowStartFullSwipe.()Z";
				return _members_com_devexpress_mivafen_utils_providers_SwipeProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		static Delegate cb_getSwipeEnabled_GetSwipeEnabled_Z;
		static Delegate GetGetSwipeEnabledHandler ()
		{
			if (cb_getSwipeEnabled_GetSwipeEnabled_Z == null)
				cb_getSwipeEnabled_GetSwipeEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetSwipeEnabled);
			return cb_getSwipeEnabled_GetSwipeEnabled_Z;
		}

		static bool n_GetSwipeEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SwipeEnabled;
		}

		/// <summary>
		/// Read with a new JNI call to getSwipeEnabled on every access; the value is not cached
		/// here.
		/// </summary>
		public unsafe bool SwipeEnabled {
			get {
				const string __id = "getSwipeEnabled.()Z";
				return _members_com_devexpress_mivafen_utils_providers_SwipeProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		static Delegate cb_getLeftSwipeButtons_GetLeftSwipeButtons_arrayLcom_devexpress_mivafen_models_SwipeButtonModel_;
		static Delegate GetGetLeftSwipeButtonsHandler ()
		{
			if (cb_getLeftSwipeButtons_GetLeftSwipeButtons_arrayLcom_devexpress_mivafen_models_SwipeButtonModel_ == null)
				cb_getLeftSwipeButtons_GetLeftSwipeButtons_arrayLcom_devexpress_mivafen_models_SwipeButtonModel_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLeftSwipeButtons);
			return cb_getLeftSwipeButtons_GetLeftSwipeButtons_arrayLcom_devexpress_mivafen_models_SwipeButtonModel_;
		}

		/// <summary>
		/// Java-to-managed entry for the left-side button list.
		/// </summary>
		static IntPtr n_GetLeftSwipeButtons (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewArray copies the managed array into a new Java array and returns a local
			// reference to it, which goes back to the JNI caller.
			return JNIEnv.NewArray (__this.GetLeftSwipeButtons ());
		}

		public unsafe global::DevExpress.Android.Grid.Models.SwipeButtonModel[] GetLeftSwipeButtons ()
		{
			// The leading [ in the return type marks an array of SwipeButtonModel objects.
			const string __id = "getLeftSwipeButtons.()[Lcom/devexpress/mivafen/models/SwipeButtonModel;";
			// GetArray turns the returned Java array into a managed SwipeButtonModel[] and,
			// because of TransferLocalRef, takes over and releases the local reference to it.
			return (global::DevExpress.Android.Grid.Models.SwipeButtonModel[]) JNIEnv.GetArray (_members_com_devexpress_mivafen_utils_providers_SwipeProvider.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::DevExpress.Android.Grid.Models.SwipeButtonModel));
		}

		static Delegate cb_getRightSwipeButtons_GetRightSwipeButtons_arrayLcom_devexpress_mivafen_models_SwipeButtonModel_;
		static Delegate GetGetRightSwipeButtonsHandler ()
		{
			if (cb_getRightSwipeButtons_GetRightSwipeButtons_arrayLcom_devexpress_mivafen_models_SwipeButtonModel_ == null)
				cb_getRightSwipeButtons_GetRightSwipeButtons_arrayLcom_devexpress_mivafen_models_SwipeButtonModel_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRightSwipeButtons);
			return cb_getRightSwipeButtons_GetRightSwipeButtons_arrayLcom_devexpress_mivafen_models_SwipeButtonModel_;
		}

		static IntPtr n_GetRightSwipeButtons (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ISwipeProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same conversion as n_GetLeftSwipeButtons, for the right-side list.
			return JNIEnv.NewArray (__this.GetRightSwipeButtons ());
		}

		public unsafe global::DevExpress.Android.Grid.Models.SwipeButtonModel[] GetRightSwipeButtons ()
		{
			const string __id = "getRightSwipeButtons.()[Lcom/devexpress/mivafen/models/SwipeButtonModel;";
			// Same lookup and array conversion as GetLeftSwipeButtons; only the Java method called
			// differs.
			return (global::DevExpress.Android.Grid.Models.SwipeButtonModel[]) JNIEnv.GetArray (_members_com_devexpress_mivafen_utils_providers_SwipeProvider.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::DevExpress.Android.Grid.Models.SwipeButtonModel));
		}

	}
}
