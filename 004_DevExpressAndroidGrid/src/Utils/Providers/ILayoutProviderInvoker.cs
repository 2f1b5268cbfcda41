/*
 * Wraps a Java object that implements the Java LayoutProvider interface so that managed code can
 * use it as an ILayoutProvider. It also supplies the native entry points through which Java calls
 * reach a managed ILayoutProvider. Going from managed code to Java, each property or method finds
 * the Java method by name and JNI signature in the shared static peer-members cache, then invokes
 * it on the wrapped handle. Going from Java to managed code, each Get…Handler lazily builds and
 * caches a delegate to an n_ method. That method resolves the Java this-handle to its managed
 * ILayoutProvider and forwards the call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.mivafen.utils.providers']/interface[@name='LayoutProvider']"
	[global::Android.Runtime.Register ("com/devexpress/mivafen/utils/providers/LayoutProvider", DoNotGenerateAcw=true)]
	internal class ILayoutProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider {

		/// <summary>
		/// One static instance serves every invoker of this interface; it caches the JNI class
		/// reference and the method IDs that every call below uses.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_LayoutProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/LayoutProvider", typeof (ILayoutProviderInvoker));

		/// <summary>
		/// Handle of the Java interface class, read from the shared peer-members cache rather than
		/// stored separately.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_utils_providers_LayoutProvider.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the base Java.Lang.Object the method-lookup cache for this peer; since it returns
		/// the static field, all instances share one cache.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_utils_providers_LayoutProvider; }
		}

		/// <summary>
		/// Gives the base class the Java interface class this peer is bound to; together with
		/// ThresholdType it names the Java class and managed type pair the runtime dispatches
		/// against.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_utils_providers_LayoutProvider.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_utils_providers_LayoutProvider.ManagedPeerType; }
		}

		/// <summary>
		/// transfer decides who owns handle: with a Transfer option this wrapper takes over the JNI
		/// reference and releases it, with DoNotTransfer the caller keeps it.
		/// </summary>
		public ILayoutProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Delegate for Java-to-managed calls of getDefaultRowHeight; it stays null until the
		/// handler below is first requested.
		/// </summary>
		static Delegate cb_getDefaultRowHeight_GetDefaultRowHeight_I;
		static Delegate GetGetDefaultRowHeightHandler ()
		{
			// Built on the first request and returned unchanged on every later one, so each Java
			// method maps to a single delegate.
			if (cb_getDefaultRowHeight_GetDefaultRowHeight_I == null)
				cb_getDefaultRowHeight_GetDefaultRowHeight_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDefaultRowHeight);
			return cb_getDefaultRowHeight_GetDefaultRowHeight_I;
		}

		/// <summary>
		/// Runs when Java calls getDefaultRowHeight on an object backed by a managed
		/// implementation: native__this is resolved to that object and its DefaultRowHeight goes
		/// back to Java as an int.
		/// </summary>
		static int n_GetDefaultRowHeight (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the JNI call frame; the ! asserts
			// that a managed peer exists for it.
			global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DefaultRowHeight;
		}

		public unsafe int DefaultRowHeight {
			get {
				const string __id = "getDefaultRowHeight.()I";
				// Abstract dispatch invokes the method virtually on the wrapped Java object; null
				// means no arguments.
				return _members_com_devexpress_mivafen_utils_providers_LayoutProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		static Delegate cb_getDidStructureChanged_GetDidStructureChanged_Z;
		static Delegate GetGetDidStructureChangedHandler ()
		{
			if (cb_getDidStructureChanged_GetDidStructureChanged_Z == null)
				cb_getDidStructureChanged_GetDidStructureChanged_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetDidStructureChanged);
			return cb_getDidStructureChanged_GetDidStructureChanged_Z;
		}

		static bool n_GetDidStructureChanged (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DidStructureChanged;
		}

		public unsafe bool DidStructureChanged {
			get {
				// Z in the signature marks a boolean result, which comes back as a managed bool.
				const string __id = "getDidStructureChanged.()Z";
				return _members_com_devexpress_mivafen_utils_providers_LayoutProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		static Delegate cb_finishDrag_FinishDrag_V;
		static Delegate GetFinishDragHandler ()
		{
			if (cb_finishDrag_FinishDrag_V == null)
				cb_finishDrag_FinishDrag_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_FinishDrag);
			return cb_finishDrag_FinishDrag_V;
		}

		static void n_FinishDrag (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.FinishDrag ();
		}

		public unsafe void FinishDrag ()
		{
			// V marks a void result.
			const string __id = "finishDrag.()V";
			_members_com_devexpress_mivafen_utils_providers_LayoutProvider.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		static Delegate cb_startDrag_StartDrag_Landroid_view_View__V;
		static Delegate GetStartDrag_Landroid_view_View_Handler ()
		{
			if (cb_startDrag_StartDrag_Landroid_view_View__V == null)
				cb_startDrag_StartDrag_Landroid_view_View__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_StartDrag_Landroid_view_View_);
			return cb_startDrag_StartDrag_Landroid_view_View__V;
		}

		/// <summary>
		/// Both handles are borrowed from the JNI caller; if p0 is a Java null, GetObject yields
		/// null and StartDrag receives null.
		/// </summary>
		static void n_StartDrag_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.ILayoutProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.StartDrag (p0);
		}

		public unsafe void StartDrag (global::Android.Views.View p0)
		{
			// The descriptor names android.view.View as the single parameter.
			const string __id = "startDrag.(Landroid/view/View;)V";
			try {
				// One argument slot on the stack, needed only for the duration of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null view is sent as IntPtr.Zero, which Java sees as null; otherwise the
				// view's JNI handle is passed.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members_com_devexpress_mivafen_utils_providers_LayoutProvider.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps p0 reachable until the Java call returns, so its peer cannot be collected
				// and its handle released while Java still uses the raw handle taken above.
				GC.KeepAlive (p0);
			}
		}

	}
}
