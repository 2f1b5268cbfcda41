/*
 * Lets managed code call a Java object that implements the group-header appearance provider
 * interface, and lets Java call back into a managed provider. Each property getter calls the
 * matching abstract Java getter through the shared _members table and wraps the returned local
 * reference as a managed appearance object. In the other direction, each static handler method
 * builds a delegate once, caches it in a static field, and points it at an n_ method. When Java
 * calls that method, it finds the managed provider behind the native this pointer and returns the
 * requested appearance as a new local JNI handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Java.Interop;
using Android.Runtime;

namespace DevExpress.Android.Grid.Appearance.Providers
{
    [global::Android.Runtime.Register("com/devexpress/dxgrid/appearance/providers/GroupHeaderAppearanceProvider", DoNotGenerateAcw=true)]
    internal class IGroupHeaderAppearanceProviderInvoker : Java.Lang.Object, global::DevExpress.Android.Grid.Appearance.Providers.IGroupHeaderAppearanceProvider
    {
        /// <summary>
        /// The __id key joins the Java method name with its JNI signature, so it must match the
        /// Java getter exactly or the lookup fails. InvokeAbstractObjectMethod dispatches virtually
        /// on this object, so the Java implementation's override runs.
        /// </summary>
        public unsafe global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance GroupHeaderAppearance {
            get {
                const string __id = "getGroupHeaderAppearance.()Lcom/devexpress/dxgrid/appearance/GridCellContainerAppearance;";
        
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
                // TransferLocalRef hands ownership of the returned local reference to the wrapper,
                // so __rm must not be released separately here.
                return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Same call pattern as GroupHeaderAppearance, but the signature ends in GridTextAppearance
        /// and the result is wrapped as IGridTextAppearance.
        /// </summary>
        public unsafe global::DevExpress.Android.Grid.Appearance.IGridTextAppearance GroupHeaderTextAppearance {
            get {
                const string __id = "getGroupHeaderTextAppearance.()Lcom/devexpress/dxgrid/appearance/GridTextAppearance;";
        
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Holds the delegate for n_GetGroupHeaderAppearance; it stays null until
        /// GetGetGroupHeaderAppearanceHandler first runs.
        /// </summary>
        static Delegate? cb_getGroupHeaderAppearance_GetGroupHeaderAppearance_Lcom_devexpress_dxgrid_appearance_GridCellContainerAppearance_;
#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Builds the delegate on the first call and returns the cached instance on later calls, so
        /// one delegate object backs the Java-to-managed route.
        /// </summary>
        static Delegate GetGetGroupHeaderAppearanceHandler ()
        {
            if (cb_getGroupHeaderAppearance_GetGroupHeaderAppearance_Lcom_devexpress_dxgrid_appearance_GridCellContainerAppearance_ == null)
                cb_getGroupHeaderAppearance_GetGroupHeaderAppearance_Lcom_devexpress_dxgrid_appearance_GridCellContainerAppearance_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L)n_GetGroupHeaderAppearance);
            return cb_getGroupHeaderAppearance_GetGroupHeaderAppearance_Lcom_devexpress_dxgrid_appearance_GridCellContainerAppearance_;
        }

        /// <summary>
        /// Java calls this with its JNI environment and the object pointer. DoNotTransfer leaves
        /// that reference owned by the caller, and the ! asserts that a managed provider exists for
        /// it.
        /// </summary>
        static IntPtr n_GetGroupHeaderAppearance (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Providers.IGroupHeaderAppearanceProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reads the managed property and converts the value into a fresh local handle that
            // Java receives as its return value.
            return JNIEnv.ToLocalJniHandle (__this.GroupHeaderAppearance);
        }

        /// <summary>
        /// Holds the delegate for n_GetGroupHeaderTextAppearance; it stays null until its handler
        /// method first runs.
        /// </summary>
        static Delegate? cb_getGroupHeaderTextAppearance_GetGroupHeaderTextAppearance_Lcom_devexpress_dxgrid_appearance_GridTextAppearance_;
#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Same lazy create-once-and-reuse pattern as GetGetGroupHeaderAppearanceHandler, for the
        /// text appearance getter.
        /// </summary>
        static Delegate GetGetGroupHeaderTextAppearanceHandler ()
        {
            if (cb_getGroupHeaderTextAppearance_GetGroupHeaderTextAppearance_Lcom_devexpress_dxgrid_appearance_GridTextAppearance_ == null)
                cb_getGroupHeaderTextAppearance_GetGroupHeaderTextAppearance_Lcom_devexpress_dxgrid_appearance_GridTextAppearance_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L)n_GetGroupHeaderTextAppearance);
            return cb_getGroupHeaderTextAppearance_GetGroupHeaderTextAppearance_Lcom_devexpress_dxgrid_appearance_GridTextAppearance_;
        }

        /// <summary>
        /// Mirrors n_GetGroupHeaderAppearance but returns the provider's GroupHeaderTextAppearance.
        /// </summary>
        static IntPtr n_GetGroupHeaderTextAppearance (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Providers.IGroupHeaderAppearanceProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.GroupHeaderTextAppearance);
        }

        /// <summary>
        /// Gives the JNI handle of the Java interface class that _members resolved.
        /// </summary>
        static IntPtr java_class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Ties the Java interface name to this managed type. Every getter and override in the
        /// class reads from this one static instance.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/appearance/providers/GroupHeaderAppearanceProvider", typeof (IGroupHeaderAppearanceProviderInvoker));

        /// <summary>
        /// Returns the shared _members table, so the base Java.Lang.Object resolves member calls
        /// against the provider interface.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Gives the base class the Java class handle from _members.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Gives the base class the managed peer type recorded in _members.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object. transfer tells the base class whether to take over, copy
        /// or leave the JNI reference in handle.
        /// </summary>
        public IGroupHeaderAppearanceProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
        {
        }

    }
}
