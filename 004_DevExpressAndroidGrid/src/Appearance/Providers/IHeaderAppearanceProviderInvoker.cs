/*
 * Lets managed code call a Java object that implements the header appearance provider interface,
 * and lets Java call back into a managed implementation. GridHeaderTextAppearance and
 * HeaderAppearance each invoke the abstract Java getter named in their __id through _members and
 * wrap the returned local reference. For calls from Java, each handler method creates and caches a
 * delegate around an n_ method. That method resolves the managed provider from the native this
 * pointer and returns the chosen appearance as a new local JNI handle. One static _members
 * instance serves every member.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Java.Interop;
using Android.Runtime;

namespace DevExpress.Android.Grid.Appearance.Providers
{
    [global::Android.Runtime.Register("com/devexpress/dxgrid/appearance/providers/HeaderAppearanceProvider", DoNotGenerateAcw=true)]
    internal class IHeaderAppearanceProviderInvoker : Java.Lang.Object, global::DevExpress.Android.Grid.Appearance.Providers.IHeaderAppearanceProvider
    {
        /// <summary>
        /// The __id key pairs the Java getter name with its JNI signature and must match it
        /// exactly. Virtual dispatch means the Java object's own implementation runs.
        /// </summary>
        public unsafe global::DevExpress.Android.Grid.Appearance.IGridTextAppearance GridHeaderTextAppearance {
            get {
                const string __id = "getGridHeaderTextAppearance.()Lcom/devexpress/dxgrid/appearance/GridTextAppearance;";
        
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
                // Ownership of the local reference moves to the wrapper through TransferLocalRef,
                // so __rm needs no separate release.
                return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Same pattern as GridHeaderTextAppearance, but the signature returns
        /// GridCellContainerAppearance and the result is wrapped as IGridCellContainerAppearance.
        /// </summary>
        public unsafe global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance HeaderAppearance {
            get {
                const string __id = "getHeaderAppearance.()Lcom/devexpress/dxgrid/appearance/GridCellContainerAppearance;";
        
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached delegate for n_GetGridHeaderTextAppearance; it is null until first requested.
        /// </summary>
        static Delegate? cb_getGridHeaderTextAppearance_GetGridHeaderTextAppearance_Lcom_devexpress_dxgrid_appearance_GridTextAppearance_;
#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Creates the delegate only when the cache is null and otherwise returns the stored one.
        /// </summary>
        static Delegate GetGetGridHeaderTextAppearanceHandler ()
        {
            if (cb_getGridHeaderTextAppearance_GetGridHeaderTextAppearance_Lcom_devexpress_dxgrid_appearance_GridTextAppearance_ == null)
                cb_getGridHeaderTextAppearance_GetGridHeaderTextAppearance_Lcom_devexpress_dxgrid_appearance_GridTextAppearance_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L)n_GetGridHeaderTextAppearance);
            return cb_getGridHeaderTextAppearance_GetGridHeaderTextAppearance_Lcom_devexpress_dxgrid_appearance_GridTextAppearance_;
        }

        /// <summary>
        /// Java-side entry point. DoNotTransfer keeps the caller's ownership of native__this, and
        /// the ! asserts that a managed provider is found.
        /// </summary>
        static IntPtr n_GetGridHeaderTextAppearance (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Providers.IHeaderAppearanceProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Converts the managed property value into a new local handle for Java to receive.
            return JNIEnv.ToLocalJniHandle (__this.GridHeaderTextAppearance);
        }

        /// <summary>
        /// Cached delegate for n_GetHeaderAppearance; it is null until first requested.
        /// </summary>
        static Delegate? cb_getHeaderAppearance_GetHeaderAppearance_Lcom_devexpress_dxgrid_appearance_GridCellContainerAppearance_;
#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Same create-once-and-reuse logic as GetGetGridHeaderTextAppearanceHandler.
        /// </summary>
        static Delegate GetGetHeaderAppearanceHandler ()
        {
            if (cb_getHeaderAppearance_GetHeaderAppearance_Lcom_devexpress_dxgrid_appearance_GridCellContainerAppearance_ == null)
                cb_getHeaderAppearance_GetHeaderAppearance_Lcom_devexpress_dxgrid_appearance_GridCellContainerAppearance_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L)n_GetHeaderAppearance);
            return cb_getHeaderAppearance_GetHeaderAppearance_Lcom_devexpress_dxgrid_appearance_GridCellContainerAppearance_;
        }

        /// <summary>
        /// Mirrors n_GetGridHeaderTextAppearance but returns the provider's HeaderAppearance.
        /// </summary>
        static IntPtr n_GetHeaderAppearance (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Providers.IHeaderAppearanceProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.HeaderAppearance);
        }

        /// <summary>
        /// Gives the JNI class handle held by _members.
        /// </summary>
        static IntPtr java_class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Binds this managed type to the Java interface name. The getters, the handle property and
        /// the overrides all read this instance.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/appearance/providers/HeaderAppearanceProvider", typeof (IHeaderAppearanceProviderInvoker));

        /// <summary>
        /// Exposes _members so the base Java.Lang.Object resolves methods against the header
        /// provider interface.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Returns the Java class handle that the base class uses.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Returns the managed peer type stored in _members.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object. transfer decides how the base class treats the JNI
        /// reference in handle.
        /// </summary>
        public IHeaderAppearanceProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
        {
        }

    }
}
