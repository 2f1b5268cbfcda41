/*
 * Lets managed code read and write a boolean flag on a Java object that implements the
 * CascadeUpdateProvider interface. Calls also run the other way, from Java into a managed
 * implementation. The CascadeUpdateEnabled property calls the Java getter and setter by JNI
 * signature through one shared JniPeerMembers instance. The static n_ methods turn a native handle
 * back into the managed object and forward to that same property. Each handler getter builds its
 * marshalling delegate on its first call and returns the cached delegate after that.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.dxgrid.utils']/interface[@name='CascadeUpdateProvider']"
	[Register ("com/devexpress/dxgrid/utils/CascadeUpdateProvider", DoNotGenerateAcw=true)]
	internal class ICascadeUpdateProviderInvoker : global::Java.Lang.Object, ICascadeUpdateProvider {

		static Delegate? cb_getCascadeUpdateEnabled_GetCascadeUpdateEnabled_Z;
#pragma warning disable 0169
		/// <summary>
		/// The delegate wraps n_GetCascadeUpdateEnabled through JNINativeWrapper, so Java can call
		/// it as a native method.
		/// </summary>
		static Delegate GetGetCascadeUpdateEnabledHandler ()
		{
			if (cb_getCascadeUpdateEnabled_GetCascadeUpdateEnabled_Z is null)
				cb_getCascadeUpdateEnabled_GetCascadeUpdateEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetCascadeUpdateEnabled);
			return cb_getCascadeUpdateEnabled_GetCascadeUpdateEnabled_Z;
		}

		/// <summary>
		/// Java passes the JNI environment and the receiver's handle. DoNotTransfer leaves that
		/// reference owned by the caller, so the lookup does not release it.
		/// </summary>
		static unsafe bool n_GetCascadeUpdateEnabled (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.ICascadeUpdateProvider> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.CascadeUpdateEnabled;
			return __ret;
		}
#pragma warning restore 0169

		static Delegate? cb_setCascadeUpdateEnabled_SetCascadeUpdateEnabled_Z_V;
#pragma warning disable 0169
		static Delegate GetSetCascadeUpdateEnabled_ZHandler ()
		{
			if (cb_setCascadeUpdateEnabled_SetCascadeUpdateEnabled_Z_V is null)
				cb_setCascadeUpdateEnabled_SetCascadeUpdateEnabled_Z_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetCascadeUpdateEnabled_Z);
			return cb_setCascadeUpdateEnabled_SetCascadeUpdateEnabled_Z_V;
		}

		/// <summary>
		/// This mirrors n_GetCascadeUpdateEnabled. It resolves the receiver the same way, then
		/// assigns the Java-supplied value through the managed property setter.
		/// </summary>
		static unsafe void n_SetCascadeUpdateEnabled_Z (IntPtr jnienv, IntPtr native__this, bool value)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.ICascadeUpdateProvider> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.CascadeUpdateEnabled = value;
		}
#pragma warning restore 0169

		static IntPtr java_class_ref {
			get { return _members_com_devexpress_dxgrid_utils_CascadeUpdateProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_dxgrid_utils_CascadeUpdateProvider; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_dxgrid_utils_CascadeUpdateProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_dxgrid_utils_CascadeUpdateProvider.ManagedPeerType; }
		}

		/// <summary>
		/// The peer members are keyed by the Java class path. The property calls and the threshold
		/// overrides all resolve through this one instance.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_dxgrid_utils_CascadeUpdateProvider = new XAPeerMembers ("com/devexpress/dxgrid/utils/CascadeUpdateProvider", typeof (ICascadeUpdateProviderInvoker));
		/// <summary>
		/// The transfer argument says whether this wrapper takes ownership of the JNI reference in
		/// handle.
		/// </summary>
		public ICascadeUpdateProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		public unsafe bool CascadeUpdateEnabled {
			get  {
				// The method name is followed by its JNI descriptor, where "()Z" means no
				// parameters and a boolean return. The abstract invoke dispatches virtually on the
				// Java object, and null is passed because there are no arguments.
				return _members_com_devexpress_dxgrid_utils_CascadeUpdateProvider.InstanceMethods.InvokeAbstractBooleanMethod (
					"getCascadeUpdateEnabled.()Z", this, null);
			}
			
			set  {
				const string __id = "setCascadeUpdateEnabled.(Z)V";
				// The descriptor "(Z)V" takes one boolean and returns void, so a single
				// stack-allocated argument slot is enough.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
			_members_com_devexpress_dxgrid_utils_CascadeUpdateProvider.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
				}
		}

	}

}
