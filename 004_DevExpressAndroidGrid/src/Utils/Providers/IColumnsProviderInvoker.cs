/*
 * Lets managed code call a Java object that implements the columns provider interface, and lets
 * Java call back into a managed implementation of that interface. Each of the five members has two
 * halves. One half is a managed property or method that calls the Java method by name and JNI
 * signature through the shared static peer-members object. The other is a static n_ callback that
 * finds the managed object behind a Java handle and forwards to it, using a delegate that a
 * Get*Handler builds once and caches. In GetHeights the int array travels both ways, so its
 * contents are copied back after each call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {
	[global::Android.Runtime.RegisterAttribute("com/devexpress/mivafen/utils/providers/ColumnsProvider", DoNotGenerateAcw=true)]
	internal class IColumnsProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.IColumnsProvider {
		/// <summary>
		/// Shared by every instance: the overrides below and every outgoing call find the Java type
		/// and its methods through this one object.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_ColumnsProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/ColumnsProvider", typeof (IColumnsProviderInvoker));
		static IntPtr java_class_ref {
			get {
				return _members_com_devexpress_mivafen_utils_providers_ColumnsProvider.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_ColumnsProvider; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_ColumnsProvider.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_ColumnsProvider.ManagedPeerType; }
		}

		public IColumnsProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_getColumnCount_GetColumnCount_I;
		/// <summary>
		/// Creates the delegate for n_GetColumnCount on the first call and returns the cached one
		/// after that; the cast to _JniMarshal_PP_I matches that method's (env, this) to int shape.
		/// </summary>
		static Delegate GetGetColumnCountHandler ()
		{
			if (cb_getColumnCount_GetColumnCount_I == null)
				cb_getColumnCount_GetColumnCount_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetColumnCount);
			return cb_getColumnCount_GetColumnCount_I;
		}

		/// <summary>
		/// Called from Java; DoNotTransfer because the incoming this-reference belongs to the
		/// caller, so the managed wrapper must not release it.
		/// </summary>
		static int n_GetColumnCount (IntPtr jnienv, IntPtr native__this)
		{
			Utils.Providers.IColumnsProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IColumnsProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ColumnCount;
		}

		/// <summary>
		/// Calls the Java getColumnCount with no arguments, hence null; the name and JNI signature
		/// in __id must match the Java declaration exactly for the method to be found.
		/// </summary>
		public unsafe int ColumnCount {
			get {
				const string __id = "getColumnCount.()I";
				return _members_com_devexpress_mivafen_utils_providers_ColumnsProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		static Delegate cb_getRowWidth_GetRowWidth_I;
		static Delegate GetGetRowWidthHandler ()
		{
			if (cb_getRowWidth_GetRowWidth_I == null)
				cb_getRowWidth_GetRowWidth_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetRowWidth);
			return cb_getRowWidth_GetRowWidth_I;
		}

		static int n_GetRowWidth (IntPtr jnienv, IntPtr native__this)
		{
			Utils.Providers.IColumnsProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IColumnsProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.RowWidth;
		}

		public unsafe int RowWidth {
			get {
				const string __id = "getRowWidth.()I";
				return _members_com_devexpress_mivafen_utils_providers_ColumnsProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		static Delegate cb_getRowsDefinitionsCount_GetRowsDefinitionsCount_I;
		static Delegate GetGetRowsDefinitionsCountHandler ()
		{
			if (cb_getRowsDefinitionsCount_GetRowsDefinitionsCount_I == null)
				cb_getRowsDefinitionsCount_GetRowsDefinitionsCount_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetRowsDefinitionsCount);
			return cb_getRowsDefinitionsCount_GetRowsDefinitionsCount_I;
		}

		static int n_GetRowsDefinitionsCount (IntPtr jnienv, IntPtr native__this)
		{
			Utils.Providers.IColumnsProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IColumnsProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.RowsDefinitionsCount;
		}

		public unsafe int RowsDefinitionsCount {
			get {
				const string __id = "getRowsDefinitionsCount.()I";
				return _members_com_devexpress_mivafen_utils_providers_ColumnsProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		static Delegate cb_getColumn_GetColumn_I_Lcom_devexpress_mivafen_utils_ColumnInfo_;
		static Delegate GetGetColumn_IHandler ()
		{
			if (cb_getColumn_GetColumn_I_Lcom_devexpress_mivafen_utils_ColumnInfo_ == null)
				cb_getColumn_GetColumn_I_Lcom_devexpress_mivafen_utils_ColumnInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetColumn_I);
			return cb_getColumn_GetColumn_I_Lcom_devexpress_mivafen_utils_ColumnInfo_;
		}

		/// <summary>
		/// Java-side call into a managed GetColumn; the returned ColumnInfo goes back as a new
		/// local reference for the Java caller.
		/// </summary>
		static IntPtr n_GetColumn_I (IntPtr jnienv, IntPtr native__this, int i)
		{
			Utils.Providers.IColumnsProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IColumnsProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.GetColumn (i));
		}

		public unsafe Utils.ColumnInfo GetColumn (int i)
		{
			const string __id = "getColumn.(I)Lcom/devexpress/mivafen/utils/ColumnInfo;";
			// One stack slot is enough because getColumn takes only the int index; stackalloc is
			// why the method is unsafe.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (i);
			var __rm = _members_com_devexpress_mivafen_utils_providers_ColumnsProvider.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			// TransferLocalRef gives the reference Java returned to the wrapper, so it does not
			// stay behind as a leaked local reference.
			return global::Java.Lang.Object.GetObject<Utils.ColumnInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate cb_getHeights_GetHeights_arrayILcom_devexpress_mivafen_utils_providers_ItemHeightProvider__arrayLkotlin_Pair_;
		static Delegate GetGetHeights_arrayILcom_devexpress_mivafen_utils_providers_ItemHeightProvider_Handler ()
		{
			if (cb_getHeights_GetHeights_arrayILcom_devexpress_mivafen_utils_providers_ItemHeightProvider__arrayLkotlin_Pair_ == null)
				cb_getHeights_GetHeights_arrayILcom_devexpress_mivafen_utils_providers_ItemHeightProvider__arrayLkotlin_Pair_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetHeights_arrayILcom_devexpress_mivafen_utils_providers_ItemHeightProvider_);
			return cb_getHeights_GetHeights_arrayILcom_devexpress_mivafen_utils_providers_ItemHeightProvider__arrayLkotlin_Pair_;
		}

		/// <summary>
		/// The Java int array is copied into a new managed int[], the managed GetHeights may change
		/// it, and the changes are written back into the same Java array.
		/// </summary>
		static IntPtr n_GetHeights_arrayILcom_devexpress_mivafen_utils_providers_ItemHeightProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cellHeights, IntPtr native_itemHeightProvider)
		{
			Utils.Providers.IColumnsProvider __this = global::Java.Lang.Object.GetObject<Utils.Providers.IColumnsProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int[]? cellHeights = (int[]?) JNIEnv.GetArray (native_cellHeights, JniHandleOwnership.DoNotTransfer, typeof (int));
			global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider? itemHeightProvider = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider> (native_itemHeightProvider, JniHandleOwnership.DoNotTransfer);
			// The Pair result is built before cellHeights is copied back; when Java passed a null
			// array, the copy is skipped.
			var __ret = JNIEnv.NewArray<Kotlin.Pair>(__this.GetHeights (cellHeights, itemHeightProvider));
			if (cellHeights != null)
				JNIEnv.CopyArray (cellHeights, native_cellHeights);
			return __ret;
		}

		public unsafe Kotlin.Pair[] GetHeights (int[]? cellHeights, global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider? itemHeightProvider)
		{
			const string __id = "getHeights.([ILcom/devexpress/mivafen/utils/providers/ItemHeightProvider;)[Lkotlin/Pair;";
			// Java receives a copy of cellHeights in a new Java array, not the managed array
			// itself.
			IntPtr native_cellHeights = JNIEnv.NewArray (cellHeights);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_cellHeights);
				__args [1] = new JniArgumentValue ((itemHeightProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) itemHeightProvider).Handle);
				var __rm = _members_com_devexpress_mivafen_utils_providers_ColumnsProvider.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return (Kotlin.Pair[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (Kotlin.Pair));
			} finally {
				// Runs even if the Java call throws: whatever Java wrote is copied back, so
				// cellHeights works as an in/out buffer, and then the local reference is freed.
				if (cellHeights != null) {
					JNIEnv.CopyArray (native_cellHeights, cellHeights);
					JNIEnv.DeleteLocalRef (native_cellHeights);
				}
				// Keeps both arguments reachable until the native call has returned, so their
				// handles are not collected during the call.
				GC.KeepAlive (cellHeights);
				GC.KeepAlive (itemHeightProvider);
			}
		}
	}
}
