/*
 * Exposes two Android views whose behaviour lives in Java classes, as managed peers over JNI. Each
 * public member forwards to the Java method named in its key string, passing arguments through a
 * stack-allocated argument array. Each overridable member also has a static n_ callback, handed
 * out lazily by its Get...Handler method, through which Java can call back into a managed
 * override. The item view is built from one GridEditFormViewInfo, a row index and a touch
 * callback; the form view is built from a list of view infos. Both constructors create the Java
 * object first, then bind its handle to the wrapper, then run the Java constructor.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Java.Interop;

using DevExpress.Android.Grid.Models.Appearance;
using DevExpress.Android.Grid.Providers;

namespace DevExpress.Android.Grid.Editform;

/// <summary>
/// The Register name must match the Java class exactly. DoNotGenerateAcw means no Java callable
/// wrapper is produced for this type, since the Java class already exists.
/// </summary>
[Register("com/devexpress/mivafen/editform/GridEditFormItemView", DoNotGenerateAcw = true)]
public class GridEditFormItemView : ViewGroup {
    /// <summary>
    /// JNI constructor signature, in this order: Context, DataProvider, GridEditFormViewInfo, int,
    /// TouchCallback, AppearanceBase, Rect, returning void. It is used both to start and to finish
    /// creation, so it must stay in step with the seven-slot argument array built below.
    /// </summary>
    const string CtorSignature = "(Landroid/content/Context;Lcom/devexpress/mivafen/providers/DataProvider;Lcom/devexpress/mivafen/editform/GridEditFormViewInfo;ILcom/devexpress/mivafen/editform/TouchCallback;Lcom/devexpress/mivafen/models/appearance/AppearanceBase;Landroid/graphics/Rect;)V";

    /// <summary>
    /// One cached callback delegate per overridable method. Each is built on first request by the
    /// matching Get...Handler and reused after that.
    /// </summary>
    static System.Delegate cb_getValue;
    static System.Delegate cb_applyChanges;
    static System.Delegate cb_onLayout;
    static System.Delegate cb_updateValidation;

    /// <summary>
    /// Resolves the Java class by name once for the type. Every property and call below goes
    /// through this member table, so a wrong class name only shows up on first use.
    /// </summary>
    static readonly JniPeerMembers _members = new XAPeerMembers("com/devexpress/mivafen/editform/GridEditFormItemView", typeof(GridEditFormItemView));

    /// <summary>
    /// Raw JNI class reference, read from the member table instead of being looked up again.
    /// </summary>
    internal static nint class_ref {
        get { return _members.JniPeerType.PeerReference.Handle; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers {
        get { return _members; }
    }

    /// <summary>
    /// The threshold class and type tell the runtime which Java class and managed type this wrapper
    /// binds. The runtime uses them to tell calls on this exact type apart from calls on a managed
    /// subclass.
    /// </summary>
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
    /// Used by the runtime to wrap a Java object that already exists. The transfer value says
    /// whether this wrapper takes over the incoming reference.
    /// </summary>
    protected GridEditFormItemView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
    }

    [Register(".ctor", CtorSignature, "")]
    public unsafe GridEditFormItemView(Context context, IDataProvider dataProvider, GridEditFormViewInfo viewInfo, int rowIndex, ITouchCallback touchCallback, AppearanceBase appearance, Rect itemPadding)
        : base(System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer) {
        // A non-zero handle means a Java object is already bound to this wrapper, so creating a
        // second one is skipped.
        if (Handle != System.IntPtr.Zero)
            return;
        try {
            // Seven slots, one per constructor parameter in signature order. A null argument is
            // sent as a zero handle, which Java receives as null.
            JniArgumentValue* __args = stackalloc JniArgumentValue[7];
            __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : context.Handle);
            // Interface arguments are cast to Java.Lang.Object to reach their handle. An
            // implementation that does not derive from it throws InvalidCastException here.
            __args[1] = new JniArgumentValue(dataProvider == null ? System.IntPtr.Zero : ((Java.Lang.Object)dataProvider).Handle);
            __args[2] = new JniArgumentValue(viewInfo == null ? System.IntPtr.Zero : viewInfo.Handle);
            __args[3] = new JniArgumentValue(rowIndex);
            __args[4] = new JniArgumentValue(touchCallback == null ? System.IntPtr.Zero : ((Java.Lang.Object)touchCallback).Handle);
            __args[5] = new JniArgumentValue(appearance == null ? System.IntPtr.Zero : appearance.Handle);
            __args[6] = new JniArgumentValue(itemPadding == null ? System.IntPtr.Zero : itemPadding.Handle);
            // StartCreateInstance is given GetType(), so a managed subclass gets its own Java
            // class rather than the base class. The handle is set before FinishCreateInstance runs
            // the Java constructor, so the wrapper is already bound when that constructor
            // executes.
            var __reference = _members.InstanceMethods.StartCreateInstance(CtorSignature, GetType(), __args);
            // With TransferLocalRef the wrapper takes ownership of the local reference from
            // creation.
            SetHandle(__reference.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(CtorSignature, this, __args);
        } finally {
            // Keeps each managed argument reachable until the JNI calls return, so its handle is
            // not released while Java is still using it.
            System.GC.KeepAlive(context);
            System.GC.KeepAlive(dataProvider);
            System.GC.KeepAlive(viewInfo);
            System.GC.KeepAlive(touchCallback);
            System.GC.KeepAlive(appearance);
            System.GC.KeepAlive(itemPadding);
        }
    }

    /// <summary>
    /// This handler is named in the Register attribute on Value. The runtime uses it to bind a
    /// managed override of getValue to the Java method.
    /// </summary>
    static System.Delegate GetGetValueHandler() {
        if (cb_getValue == null)
            cb_getValue = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetValue));
        return cb_getValue;
    }

    /// <summary>
    /// Entry point from Java. It finds the existing managed wrapper without taking over the
    /// caller's reference, then reads Value, which may be a managed override. It returns a new
    /// local reference for Java to own.
    /// </summary>
    static nint n_GetValue(nint jnienv, nint native__this) {
        var __this = Java.Lang.Object.GetObject<GridEditFormItemView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        return JNIEnv.ToLocalJniHandle(__this.Value);
    }

    public virtual unsafe Java.Lang.Object Value {
        [Register("getValue", "()Ljava/lang/Object;", "GetGetValueHandler")]
        get {
            // The key string joins the method name and its JNI signature, and must match the Java
            // method exactly. The result arrives as a local reference.
            var __result = _members.InstanceMethods.InvokeVirtualObjectMethod("getValue.()Ljava/lang/Object;", this, null);
            // TransferLocalRef hands that local reference over to the returned wrapper.
            return Java.Lang.Object.GetObject<Java.Lang.Object>(__result.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }

    static System.Delegate GetApplyChangesHandler() {
        if (cb_applyChanges == null)
            cb_applyChanges = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_ApplyChanges));
        return cb_applyChanges;
    }

    /// <summary>
    /// Same lookup as n_GetValue, then runs ApplyChanges, so a managed override takes part when
    /// Java calls applyChanges.
    /// </summary>
    static void n_ApplyChanges(nint jnienv, nint native__this) {
        var __this = Java.Lang.Object.GetObject<GridEditFormItemView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.ApplyChanges();
    }

    [Register("applyChanges", "()V", "GetApplyChangesHandler")]
    public virtual unsafe void ApplyChanges() {
        // The Java method takes no arguments, so null is passed in place of an argument array.
        _members.InstanceMethods.InvokeVirtualVoidMethod("applyChanges.()V", this, null);
    }

    static System.Delegate GetOnLayout_ZIIIIHandler() {
        if (cb_onLayout == null)
            cb_onLayout = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZIIII_V(n_OnLayout_ZIIII));
        return cb_onLayout;
    }

    /// <summary>
    /// The five layout values arrive as primitives from Java and reach OnLayout in the same order.
    /// </summary>
    static void n_OnLayout_ZIIII(nint jnienv, nint native__this, bool changed, int l, int t, int r, int b) {
        var __this = Java.Lang.Object.GetObject<GridEditFormItemView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.OnLayout(changed, l, t, r, b);
    }

    [Register("onLayout", "(ZIIII)V", "GetOnLayout_ZIIIIHandler")]
    protected override unsafe void OnLayout(bool changed, int l, int t, int r, int b) {
        // Arguments go in signature order (Z, I, I, I, I): changed, left, top, right, bottom. For
        // a 100-by-50 area at the origin that is false, 0, 0, 100, 50.
        JniArgumentValue* __args = stackalloc JniArgumentValue[5];
        __args[0] = new JniArgumentValue(changed);
        __args[1] = new JniArgumentValue(l);
        __args[2] = new JniArgumentValue(t);
        __args[3] = new JniArgumentValue(r);
        __args[4] = new JniArgumentValue(b);
        // Hands ViewGroup's layout pass to the Java class, which positions the view's children.
        _members.InstanceMethods.InvokeVirtualVoidMethod("onLayout.(ZIIII)V", this, __args);
    }

    static System.Delegate GetUpdateValidationHandler() {
        if (cb_updateValidation == null)
            cb_updateValidation = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_UpdateValidation));
        return cb_updateValidation;
    }

    /// <summary>
    /// Java calls this when updateValidation runs, so a managed override of UpdateValidation is
    /// reached.
    /// </summary>
    static void n_UpdateValidation(nint jnienv, nint native__this) {
        var __this = Java.Lang.Object.GetObject<GridEditFormItemView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.UpdateValidation();
    }

    [Register("updateValidation", "()V", "GetUpdateValidationHandler")]
    public virtual unsafe void UpdateValidation() {
        _members.InstanceMethods.InvokeVirtualVoidMethod("updateValidation.()V", this, null);
    }
}

/// <summary>
/// Scrolling container for a whole edit form. It follows the same peer pattern as the item view,
/// with commit and updateValidation as its overridable members.
/// </summary>
[Register("com/devexpress/mivafen/editform/GridEditFormView", DoNotGenerateAcw = true)]
public class GridEditFormView : ScrollView {
    /// <summary>
    /// Unlike the item view's signature, this one takes a java.util.List of view infos and has no
    /// touch callback.
    /// </summary>
    const string CtorSignature = "(Landroid/content/Context;Lcom/devexpress/mivafen/providers/DataProvider;Ljava/util/List;ILcom/devexpress/mivafen/models/appearance/AppearanceBase;Landroid/graphics/Rect;)V";

    static System.Delegate cb_commit;
    static System.Delegate cb_updateValidation;

    static readonly JniPeerMembers _members = new XAPeerMembers("com/devexpress/mivafen/editform/GridEditFormView", typeof(GridEditFormView));

    internal static nint class_ref {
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

    protected GridEditFormView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
    }

    [Register(".ctor", CtorSignature, "")]
    public unsafe GridEditFormView(Context context, IDataProvider dataProvider, IList<GridEditFormViewInfo> editFormViewInfos, int rowIndex, AppearanceBase appearance, Rect itemPadding)
        : base(System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer) {
        if (Handle != System.IntPtr.Zero)
            return;
        // The managed list becomes a Java list local reference before the try block. If this step
        // throws, nothing yet exists that would need releasing.
        nint __infos = JavaList<GridEditFormViewInfo>.ToLocalJniHandle(editFormViewInfos);
        try {
            JniArgumentValue* __args = stackalloc JniArgumentValue[6];
            __args[0] = new JniArgumentValue(context == null ? System.IntPtr.Zero : context.Handle);
            __args[1] = new JniArgumentValue(dataProvider == null ? System.IntPtr.Zero : ((Java.Lang.Object)dataProvider).Handle);
            // The list reference goes in the third slot, matching the java.util.List position in
            // the signature.
            __args[2] = new JniArgumentValue(__infos);
            __args[3] = new JniArgumentValue(rowIndex);
            __args[4] = new JniArgumentValue(appearance == null ? System.IntPtr.Zero : appearance.Handle);
            __args[5] = new JniArgumentValue(itemPadding == null ? System.IntPtr.Zero : itemPadding.Handle);
            var __reference = _members.InstanceMethods.StartCreateInstance(CtorSignature, GetType(), __args);
            SetHandle(__reference.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(CtorSignature, this, __args);
        } finally {
            // The list's local reference is deleted whether construction succeeds or throws. The
            // managed arguments, including the list, are kept reachable until this point.
            JNIEnv.DeleteLocalRef(__infos);
            System.GC.KeepAlive(context);
            System.GC.KeepAlive(dataProvider);
            System.GC.KeepAlive(editFormViewInfos);
            System.GC.KeepAlive(appearance);
            System.GC.KeepAlive(itemPadding);
        }
    }

    /// <summary>
    /// This handler is named in the Register attribute on Commit. It lets a managed override of
    /// Commit be called from Java.
    /// </summary>
    static System.Delegate GetCommitHandler() {
        if (cb_commit == null)
            cb_commit = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_Commit));
        return cb_commit;
    }

    static void n_Commit(nint jnienv, nint native__this) {
        var __this = Java.Lang.Object.GetObject<GridEditFormView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.Commit();
    }

    [Register("commit", "()V", "GetCommitHandler")]
    public virtual unsafe void Commit() {
        // A managed subclass can override this, and Java reaches that override through n_Commit.
        _members.InstanceMethods.InvokeVirtualVoidMethod("commit.()V", this, null);
    }

    static System.Delegate GetUpdateValidationHandler() {
        if (cb_updateValidation == null)
            cb_updateValidation = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_UpdateValidation));
        return cb_updateValidation;
    }

    static void n_UpdateValidation(nint jnienv, nint native__this) {
        var __this = Java.Lang.Object.GetObject<GridEditFormView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
        __this.UpdateValidation();
    }

    [Register("updateValidation", "()V", "GetUpdateValidationHandler")]
    public virtual unsafe void UpdateValidation() {
        _members.InstanceMethods.InvokeVirtualVoidMethod("updateValidation.()V", this, null);
    }
}
