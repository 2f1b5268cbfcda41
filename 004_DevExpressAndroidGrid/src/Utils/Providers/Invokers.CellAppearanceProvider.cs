/*
 * Wraps a Java object that implements the CellAppearanceProvider Java interface so managed callers
 * can use its three members, and supplies static handlers that route calls from Java into a
 * managed ICellAppearanceProvider. Outbound calls go through the shared JniPeerMembers table,
 * which names each Java method by its name-and-signature string and passes this wrapper as the
 * target. Inbound calls arrive through the n_ methods. These resolve the Java this handle to its
 * managed peer, call the managed member, and return object results as local JNI references. Each
 * handler delegate is built on first request and cached in a static field.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

#nullable enable
namespace DevExpress.Android.Grid.Utils.Providers {
	[global::Android.Runtime.Register ("com/devexpress/mivafen/utils/providers/CellAppearanceProvider", DoNotGenerateAcw=true)]
	internal class ICellAppearanceProviderInvoker : Java.Lang.Object, ICellAppearanceProvider {
		/// <summary>
		/// Binds the Java class name to this managed type; invocations, the class handle and both
		/// threshold properties all read from this table, so the name must match the Java interface
		/// being wrapped.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_CellAppearanceProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/CellAppearanceProvider", typeof (ICellAppearanceProviderInvoker));

		/// <summary>
		/// Cached handler delegate, null until the first lookup and then shared by every instance.
		/// </summary>
		static Delegate? cb_isUpdateShouldRequestCustomCellStyle_IsUpdateShouldRequestCustomCellStyle_Z;
		/// <summary>
		/// On first call wraps n_IsUpdateShouldRequestCustomCellStyle with
		/// JNINativeWrapper.CreateDelegate; later calls return the same delegate.
		/// </summary>
		static Delegate GetIsUpdateShouldRequestCustomCellStyleHandler ()
		{
			if (cb_isUpdateShouldRequestCustomCellStyle_IsUpdateShouldRequestCustomCellStyle_Z == null)
				cb_isUpdateShouldRequestCustomCellStyle_IsUpdateShouldRequestCustomCellStyle_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsUpdateShouldRequestCustomCellStyle));
			return cb_isUpdateShouldRequestCustomCellStyle_IsUpdateShouldRequestCustomCellStyle_Z;
		}

		/// <summary>
		/// Runs when Java reads the property on an object backed by managed code; DoNotTransfer
		/// borrows the handle, because the reference still belongs to the JNI caller.
		/// </summary>
		static bool n_IsUpdateShouldRequestCustomCellStyle (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.Providers.ICellAppearanceProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsUpdateShouldRequestCustomCellStyle;
		}

		/// <summary>
		/// Calls the Java isUpdateShouldRequestCustomCellStyle method on the wrapped object with no
		/// arguments; the id string carries both the method name and its boolean-returning
		/// signature.
		/// </summary>
		public unsafe bool IsUpdateShouldRequestCustomCellStyle => _members_com_devexpress_mivafen_utils_providers_CellAppearanceProvider.InstanceMethods.InvokeAbstractBooleanMethod ("isUpdateShouldRequestCustomCellStyle.()Z", this, null);

		static Delegate? cb_getCellAppearance_GetCellAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_;
		static Delegate GetGetCellAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_Handler ()
		{
			if (cb_getCellAppearance_GetCellAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_ == null)
				cb_getCellAppearance_GetCellAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_GetCellAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_));
			return cb_getCellAppearance_GetCellAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_;
		}

		/// <summary>
		/// Same lookup as the boolean handler, but for a method with one object argument and an
		/// object result; both incoming handles are borrowed.
		/// </summary>
		static IntPtr n_GetCellAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.Providers.ICellAppearanceProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Models.Columns.GridColumnModel> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a fresh local reference to the managed result, which it
			// can use after this method returns.
			return JNIEnv.ToLocalJniHandle (__this.GetCellAppearance (p0));
		}

		/// <summary>
		/// Sends p0 as the single JNI argument; a null column becomes IntPtr.Zero, which Java sees
		/// as null.
		/// </summary>
		public unsafe DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance GetCellAppearance (DevExpress.Android.Grid.Models.Columns.GridColumnModel? p0)
		{
			const string __id = "getCellAppearance.(Lcom/devexpress/mivafen/models/columns/GridColumnModel;)Lcom/devexpress/mivafen/appearance/GridCellContainerAppearance;";
			try {
				// The one-element argument array lives on the stack, so the call needs no heap
				// allocation, and the pointer is valid only inside this method.
				JniArgumentValue* __p0 = stackalloc JniArgumentValue [1];
				__p0 [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members_com_devexpress_mivafen_utils_providers_CellAppearanceProvider.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __p0);
				// TransferLocalRef hands the returned local reference to the managed wrapper,
				// which then owns it and releases it.
				return global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps p0 reachable until the Java call has finished, so the handle taken from it
				// above is not released by garbage collection during the call.
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_getCellTextAppearance_GetCellTextAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_;
		static Delegate GetGetCellTextAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_Handler ()
		{
			if (cb_getCellTextAppearance_GetCellTextAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_ == null)
				cb_getCellTextAppearance_GetCellTextAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_GetCellTextAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_));
			return cb_getCellTextAppearance_GetCellTextAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_;
		}

		/// <summary>
		/// Mirrors the cell-appearance handler, forwarding to GetCellTextAppearance instead.
		/// </summary>
		static IntPtr n_GetCellTextAppearance_Lcom_devexpress_mivafen_models_columns_GridColumnModel_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.Providers.ICellAppearanceProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Models.Columns.GridColumnModel> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.GetCellTextAppearance (p0));
		}

		/// <summary>
		/// Uses the same marshalling as GetCellAppearance; only the method id and the result type
		/// differ.
		/// </summary>
		public unsafe DevExpress.Android.Grid.Appearance.IGridTextAppearance GetCellTextAppearance (DevExpress.Android.Grid.Models.Columns.GridColumnModel? p0)
		{
			const string __id = "getCellTextAppearance.(Lcom/devexpress/mivafen/models/columns/GridColumnModel;)Lcom/devexpress/mivafen/appearance/GridTextAppearance;";
			try {
				JniArgumentValue* __p0 = stackalloc JniArgumentValue [1];
				__p0 [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members_com_devexpress_mivafen_utils_providers_CellAppearanceProvider.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __p0);
				return global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Appearance.IGridTextAppearance> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Handle of the Java class, read from the peer members table.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_utils_providers_CellAppearanceProvider.JniPeerType.PeerReference.Handle; }
		}
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_CellAppearanceProvider; }
		}
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_CellAppearanceProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed peer type recorded in the peer members table.
			get { return _members_com_devexpress_mivafen_utils_providers_CellAppearanceProvider.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java handle; transfer states whether this wrapper takes ownership of
		/// that reference or only borrows it.
		/// </summary>
		public ICellAppearanceProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
	}
}
