/*
 * Bridges the Java RowHeightProvider interface and the managed IRowHeightProvider, which expose a
 * boolean FixedRowHeight and an int RowHeight. When managed code reads either property, the
 * wrapper calls the matching Java getter on the wrapped object, found in the one static
 * peer-members cache. Java calls on a managed implementation go through lazily cached delegates to
 * n_GetFixedRowHeight or n_GetRowHeight. These resolve the Java this-handle to the managed object
 * and return the property. Each value is fetched by its own JNI call, so nothing here ties one
 * read to the other.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.mivafen.utils.providers']/interface[@name='RowHeightProvider']"
	[global::Android.Runtime.Register ("com/devexpress/mivafen/utils/providers/RowHeightProvider", DoNotGenerateAcw=true)]
	internal class IRowHeightProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.IRowHeightProvider {

		/// <summary>
		/// Shared by all instances; caches the interface class and the IDs of both getters.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_RowHeightProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/RowHeightProvider", typeof (IRowHeightProviderInvoker));

		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_utils_providers_RowHeightProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_RowHeightProvider; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_RowHeightProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_RowHeightProvider.ManagedPeerType; }
		}

		/// <summary>
		/// transfer decides whether this wrapper owns and later releases the JNI reference in
		/// handle.
		/// </summary>
		public IRowHeightProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_getFixedRowHeight_GetFixedRowHeight_Z;
		static Delegate GetGetFixedRowHeightHandler ()
		{
			// Created on the first request and reused for every later one.
			if (cb_getFixedRowHeight_GetFixedRowHeight_Z == null)
				cb_getFixedRowHeight_GetFixedRowHeight_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetFixedRowHeight);
			return cb_getFixedRowHeight_GetFixedRowHeight_Z;
		}

		/// <summary>
		/// Java-to-managed entry: the borrowed this-handle is resolved without taking ownership,
		/// and the bool goes back to Java as a boolean.
		/// </summary>
		static bool n_GetFixedRowHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.IRowHeightProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IRowHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FixedRowHeight;
		}

		public unsafe bool FixedRowHeight {
			get {
				// Z marks a boolean result with no parameters.
				const string __id = "getFixedRowHeight.()Z";
				return _members_com_devexpress_mivafen_utils_providers_RowHeightProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		static Delegate cb_getRowHeight_GetRowHeight_I;
		static Delegate GetGetRowHeightHandler ()
		{
			if (cb_getRowHeight_GetRowHeight_I == null)
				cb_getRowHeight_GetRowHeight_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetRowHeight);
			return cb_getRowHeight_GetRowHeight_I;
		}

		/// <summary>
		/// Same path as n_GetFixedRowHeight, but it returns the int height.
		/// </summary>
		static int n_GetRowHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.IRowHeightProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IRowHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.RowHeight;
		}

		public unsafe int RowHeight {
			get {
				const string __id = "getRowHeight.()I";
				return _members_com_devexpress_mivafen_utils_providers_RowHeightProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

	}
}
