/*
 * Lets managed code call a Java object that implements the in-place editing service interface.
 * Each interface member is forwarded with an abstract JNI call to the Java method named in its key
 * string. Each member also has a static n_ callback, handed out through a cached Get...Handler
 * delegate, so Java can reach a managed implementation of the same interface. The interface has
 * three getters (column index, row index and editor container) and three calls that take arguments
 * (finish, start and tap).
 */
using System;

using Android.Content;
using Android.Runtime;

using Java.Interop;

using DevExpress.Android.Grid.Views;

namespace DevExpress.Android.Grid.Interfaces;

/// <summary>
/// Bound to the Java interface's name, so the runtime can use this class to wrap a Java object
/// typed as that interface.
/// </summary>
[Register("com/devexpress/mivafen/interfaces/InplaceEditingService", DoNotGenerateAcw = true)]
internal class IInplaceEditingServiceInvoker : Java.Lang.Object, IInplaceEditingService {
    /// <summary>
    /// One cached delegate per interface member, created on first request and reused for every
    /// later registration.
    /// </summary>
    static System.Delegate cb_getInplaceEditingColumnIndex;
    static System.Delegate cb_getInplaceEditingRowIndex;
    static System.Delegate cb_getInplaceEditorContainer;
    static System.Delegate cb_finishInplaceEditing;
    static System.Delegate cb_startInplaceEditing;
    static System.Delegate cb_tap;

    static readonly JniPeerMembers _members = new XAPeerMembers("com/devexpress/mivafen/interfaces/InplaceEditingService", typeof(IInplaceEditingServiceInvoker));

    static nint java_class_ref {
        get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers {
        get { return _members; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override nint ThresholdClass {
        get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override System.Type ThresholdType {
        get { return _members.ManagedPeerType; }
    }

    /// <summary>
    /// Public so the runtime can construct it around an existing Java reference. The transfer value
    /// decides who owns that reference.
    /// </summary>
    public IInplaceEditingServiceInvoker(nint handle, JniHandleOwnership transfer) : base(handle, transfer) {
    }

    static System.Delegate GetGetInplaceEditingColumnIndexHandler() {
        if (cb_getInplaceEditingColumnIndex == null)
            cb_getInplaceEditingColumnIndex = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetInplaceEditingColumnIndex));
        return cb_getInplaceEditingColumnIndex;
    }

    static int n_GetInplaceEditingColumnIndex(nint jnienv, nint native__this) {
        // Resolves the managed object behind native__this as the interface type. That object may
        // be any implementation of the interface, not only this invoker.
        var __this = Java.Lang.Object.GetObject<IInplaceEditingService>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        return __this.InplaceEditingColumnIndex;
    }

    public unsafe int InplaceEditingColumnIndex {
        get {
            // The index comes back unchanged from Java; no range check is made here.
            return _members.InstanceMethods.InvokeAbstractInt32Method("getInplaceEditingColumnIndex.()I", this, null);
        }
    }

    static System.Delegate GetGetInplaceEditingRowIndexHandler() {
        if (cb_getInplaceEditingRowIndex == null)
            cb_getInplaceEditingRowIndex = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetInplaceEditingRowIndex));
        return cb_getInplaceEditingRowIndex;
    }

    static int n_GetInplaceEditingRowIndex(nint jnienv, nint native__this) {
        var __this = Java.Lang.Object.GetObject<IInplaceEditingService>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        return __this.InplaceEditingRowIndex;
    }

    public unsafe int InplaceEditingRowIndex {
        get {
            return _members.InstanceMethods.InvokeAbstractInt32Method("getInplaceEditingRowIndex.()I", this, null);
        }
    }

    static System.Delegate GetGetInplaceEditorContainerHandler() {
        if (cb_getInplaceEditorContainer == null)
            cb_getInplaceEditorContainer = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetInplaceEditorContainer));
        return cb_getInplaceEditorContainer;
    }

    static nint n_GetInplaceEditorContainer(nint jnienv, nint native__this) {
        var __this = Java.Lang.Object.GetObject<IInplaceEditingService>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        // Returns a new local reference, which Java then owns.
        return JNIEnv.ToLocalJniHandle(__this.InplaceEditorContainer);
    }

    public unsafe GridCellContainer InplaceEditorContainer {
        get {
            var __result = _members.InstanceMethods.InvokeAbstractObjectMethod("getInplaceEditorContainer.()Lcom/devexpress/mivafen/views/GridCellContainer;", this, null);
            // The returned wrapper takes over the local reference, so nothing here needs to delete
            // it.
            return GetObject<GridCellContainer>(__result.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }

    static System.Delegate GetFinishInplaceEditing_ZHandler() {
        if (cb_finishInplaceEditing == null)
            cb_finishInplaceEditing = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_Z(n_FinishInplaceEditing_Z));
        return cb_finishInplaceEditing;
    }

    /// <summary>
    /// p0 arrives as a JNI boolean, and the boolean result goes straight back to Java.
    /// </summary>
    static bool n_FinishInplaceEditing_Z(nint jnienv, nint native__this, bool p0) {
        var __this = Java.Lang.Object.GetObject<IInplaceEditingService>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        return __this.FinishInplaceEditing(p0);
    }

    public unsafe bool FinishInplaceEditing(bool p0) {
        JniArgumentValue* __args = stackalloc JniArgumentValue[1];
        __args[0] = new JniArgumentValue(p0);
        // An abstract invoke always dispatches virtually, because an interface method has no base
        // implementation to call directly.
        return _members.InstanceMethods.InvokeAbstractBooleanMethod("finishInplaceEditing.(Z)Z", this, __args);
    }

    /// <summary>
    /// The handler name spells out the Java parameter types of startInplaceEditing: Context,
    /// Runnable, CellContainerCreator, int, int.
    /// </summary>
    static System.Delegate GetStartInplaceEditing_Landroid_content_Context_Ljava_lang_Runnable_Lcom_devexpress_mivafen_interfaces_CellContainerCreator_IIHandler() {
        if (cb_startInplaceEditing == null)
            cb_startInplaceEditing = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLLLII_Z(n_StartInplaceEditing));
        return cb_startInplaceEditing;
    }

    /// <summary>
    /// The three object arguments are wrapped with DoNotTransfer, since the local references passed
    /// into a native call stay owned by the Java caller. The two ints pass through as p3 and p4.
    /// </summary>
    static bool n_StartInplaceEditing(nint jnienv, nint native__this, nint native_p0, nint native_p1, nint native_p2, int p3, int p4) {
        var __this = Java.Lang.Object.GetObject<IInplaceEditingService>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        var context = Java.Lang.Object.GetObject<Context>(native_p0, JniHandleOwnership.DoNotTransfer);
        var runnable = Java.Lang.Object.GetObject<Java.Lang.IRunnable>(native_p1, JniHandleOwnership.DoNotTransfer);
        var creator = Java.Lang.Object.GetObject<ICellContainerCreator>(native_p2, JniHandleOwnership.DoNotTransfer);
        return __this.StartInplaceEditing(context, runnable, creator, p3, p4);
    }

    public unsafe bool StartInplaceEditing(Context p0, Java.Lang.IRunnable p1, ICellContainerCreator p2, int p3, int p4) {
        try {
            JniArgumentValue* __args = stackalloc JniArgumentValue[5];
            // Each object argument is cast to Java.Lang.Object to get its handle. An IRunnable or
            // ICellContainerCreator implementation that does not derive from it throws
            // InvalidCastException. A null argument becomes a zero handle, which Java receives as
            // null.
            __args[0] = new JniArgumentValue(p0 == null ? System.IntPtr.Zero : ((Java.Lang.Object)p0).Handle);
            __args[1] = new JniArgumentValue(p1 == null ? System.IntPtr.Zero : ((Java.Lang.Object)p1).Handle);
            __args[2] = new JniArgumentValue(p2 == null ? System.IntPtr.Zero : ((Java.Lang.Object)p2).Handle);
            __args[3] = new JniArgumentValue(p3);
            __args[4] = new JniArgumentValue(p4);
            // The key string must match the Java method's name and full signature exactly, or the
            // method lookup fails when the call is made.
            return _members.InstanceMethods.InvokeAbstractBooleanMethod("startInplaceEditing.(Landroid/content/Context;Ljava/lang/Runnable;Lcom/devexpress/mivafen/interfaces/CellContainerCreator;II)Z", this, __args);
        } finally {
            // Keeps the three object arguments reachable until Java returns, so their handles stay
            // valid. The ints need no such care.
            System.GC.KeepAlive(p0);
            System.GC.KeepAlive(p1);
            System.GC.KeepAlive(p2);
        }
    }

    static System.Delegate GetTap_IIFFHandler() {
        if (cb_tap == null)
            cb_tap = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPIIFF_V(n_Tap_IIFF));
        return cb_tap;
    }

    /// <summary>
    /// Two ints and two floats pass through in order as p0 to p3, with no conversion or checking.
    /// </summary>
    static void n_Tap_IIFF(nint jnienv, nint native__this, int p0, int p1, float p2, float p3) {
        var __this = Java.Lang.Object.GetObject<IInplaceEditingService>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.Tap(p0, p1, p2, p3);
    }

    /// <summary>
    /// Four slots in signature order (I, I, F, F). For example, Tap(2, 3, 10.5f, 4f) sends 2, 3,
    /// 10.5 and 4.
    /// </summary>
    public unsafe void Tap(int p0, int p1, float p2, float p3) {
        JniArgumentValue* __args = stackalloc JniArgumentValue[4];
        __args[0] = new JniArgumentValue(p0);
        __args[1] = new JniArgumentValue(p1);
        __args[2] = new JniArgumentValue(p2);
        __args[3] = new JniArgumentValue(p3);
        _members.InstanceMethods.InvokeAbstractVoidMethod("tap.(IIFF)V", this, __args);
    }
}
