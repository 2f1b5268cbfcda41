/*
 * Bridges the Java OnGridScrollChangeListener interface in both directions. Managed callers of the
 * five interface members reach the Java object through JNI, and Java calls into a managed listener
 * arrive at the matching static n_ methods. Each member follows the same pattern: a static
 * delegate field, a getter that creates and caches the delegate, and an n_ method that finds the
 * managed peer from the Java handle and forwards the arguments to it. Outgoing calls name the Java
 * method with a "name.(args)return" JNI signature string, looked up through the shared static
 * _members table. Reference arguments are kept alive across the call, while int and float values
 * are copied straight into the argument buffer.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace DevExpress.Android.Grid.Utils {

// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.dxgrid.utils']/interface[@name='OnGridScrollChangeListener']"
[global::Android.Runtime.Register ("com/devexpress/dxgrid/utils/OnGridScrollChangeListener", DoNotGenerateAcw=true)]
internal class IOnGridScrollChangeListenerInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener {
	/// <summary>
	/// Binds this type to the Java interface by its JNI name; the threshold members and every
	/// method lookup below read from this table.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/utils/OnGridScrollChangeListener", typeof (IOnGridScrollChangeListenerInvoker));

	static nint java_class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// Both threshold members read from the static _members, so every instance reports the same
	/// Java class handle and the same managed type.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override nint ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// The transfer value tells the base class whether this object takes over the JNI reference in
	/// handle or leaves it with the caller.
	/// </summary>
	public IOnGridScrollChangeListenerInvoker (nint handle, JniHandleOwnership transfer) : base (handle, transfer) {}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.utils']/interface[@name='OnGridScrollChangeListener']/method[@name='getSwipeOffset' and count(parameter)=0]"
	static Delegate cb_getSwipeOffset_GetSwipeOffset_I;
#pragma warning disable 0169
	/// <summary>
	/// Built on the first request and stored in the static field, so later requests return the same
	/// delegate instance.
	/// </summary>
	static Delegate GetGetSwipeOffsetHandler ()
	{
		if (cb_getSwipeOffset_GetSwipeOffset_I == null)
			cb_getSwipeOffset_GetSwipeOffset_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSwipeOffset);
		return cb_getSwipeOffset_GetSwipeOffset_I;
	}

	static int n_GetSwipeOffset (IntPtr jnienv, IntPtr native__this)
	{
		DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Reads the managed property, and the int goes back to Java as the method's return value.
		return __this.SwipeOffset;
	}
#pragma warning restore 0169

	public unsafe int SwipeOffset
	{
		get {
			// The signature "()I" means no arguments and an int result, so null is passed instead
			// of an argument buffer.
			const string __id = "getSwipeOffset.()I";
			return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.utils']/interface[@name='OnGridScrollChangeListener']/method[@name='isMotionInsideSwipedContainer' and count(parameter)=1 and parameter[1][@type='android.view.MotionEvent']]"
	static Delegate cb_isMotionInsideSwipedContainer_IsMotionInsideSwipedContainer_Landroid_view_MotionEvent__Z;
#pragma warning disable 0169
	static Delegate GetIsMotionInsideSwipedContainer_Landroid_view_MotionEvent_Handler ()
	{
		if (cb_isMotionInsideSwipedContainer_IsMotionInsideSwipedContainer_Landroid_view_MotionEvent__Z == null)
			cb_isMotionInsideSwipedContainer_IsMotionInsideSwipedContainer_Landroid_view_MotionEvent__Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsMotionInsideSwipedContainer_Landroid_view_MotionEvent_);
		return cb_isMotionInsideSwipedContainer_IsMotionInsideSwipedContainer_Landroid_view_MotionEvent__Z;
	}

	/// <summary>
	/// The event is declared nullable, so a null MotionEvent from Java reaches the managed
	/// implementation as null.
	/// </summary>
	static bool n_IsMotionInsideSwipedContainer_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
	{
		DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Android.Views.MotionEvent? e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer);
		return __this.IsMotionInsideSwipedContainer (e);
	}
#pragma warning restore 0169

	public unsafe bool IsMotionInsideSwipedContainer (global::Android.Views.MotionEvent? e)
	{
		const string __id = "isMotionInsideSwipedContainer.(Landroid/view/MotionEvent;)Z";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null event is sent to Java as a null reference through IntPtr.Zero.
			__args [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			// The Java boolean result, marked "Z" in the signature, is returned as it is.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
		} finally {
			// Keeps e alive until the call finishes, so the Java reference behind its Handle is
			// not released partway through.
			global::System.GC.KeepAlive (e);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.utils']/interface[@name='OnGridScrollChangeListener']/method[@name='onActionUp' and count(parameter)=0]"
	static Delegate cb_onActionUp_OnActionUp_V;
#pragma warning disable 0169
	static Delegate GetOnActionUpHandler ()
	{
		if (cb_onActionUp_OnActionUp_V == null)
			cb_onActionUp_OnActionUp_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnActionUp);
		return cb_onActionUp_OnActionUp_V;
	}

	static void n_OnActionUp (IntPtr jnienv, IntPtr native__this)
	{
		DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// OnActionUp carries no arguments, so only the peer lookup is needed before forwarding.
		__this.OnActionUp ();
	}
#pragma warning restore 0169

	public unsafe void OnActionUp ()
	{
		const string __id = "onActionUp.()V";
		// The signature "()V" has no parameters, so no argument buffer is allocated and null is
		// passed.
		_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.utils']/interface[@name='OnGridScrollChangeListener']/method[@name='onHorizontalOverScroll' and count(parameter)=1 and parameter[1][@type='float']]"
	static Delegate cb_onHorizontalOverScroll_OnHorizontalOverScroll_F_V;
#pragma warning disable 0169
	/// <summary>
	/// Uses the same lazy caching as the other getters; the cast picks a delegate shape that takes
	/// a float and returns void.
	/// </summary>
	static Delegate GetOnHorizontalOverScroll_FHandler ()
	{
		if (cb_onHorizontalOverScroll_OnHorizontalOverScroll_F_V == null)
			cb_onHorizontalOverScroll_OnHorizontalOverScroll_F_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_OnHorizontalOverScroll_F);
		return cb_onHorizontalOverScroll_OnHorizontalOverScroll_F_V;
	}

	static void n_OnHorizontalOverScroll_F (IntPtr jnienv, IntPtr native__this, float distanceX)
	{
		DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The distanceX value arrives as a plain float and is forwarded unchanged.
		__this.OnHorizontalOverScroll (distanceX);
	}
#pragma warning restore 0169

	public unsafe void OnHorizontalOverScroll (float distanceX)
	{
		const string __id = "onHorizontalOverScroll.(F)V";
		// A one-slot buffer on the stack is enough here, and because a float is a value, no
		// try/finally or KeepAlive is needed.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (distanceX);
		_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.utils']/interface[@name='OnGridScrollChangeListener']/method[@name='onHorizontalScrollChange' and count(parameter)=1 and parameter[1][@type='int']]"
	static Delegate cb_onHorizontalScrollChange_OnHorizontalScrollChange_I_V;
#pragma warning disable 0169
	static Delegate GetOnHorizontalScrollChange_IHandler ()
	{
		if (cb_onHorizontalScrollChange_OnHorizontalScrollChange_I_V == null)
			cb_onHorizontalScrollChange_OnHorizontalScrollChange_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnHorizontalScrollChange_I);
		return cb_onHorizontalScrollChange_OnHorizontalScrollChange_I_V;
	}

	static void n_OnHorizontalScrollChange_I (IntPtr jnienv, IntPtr native__this, int scrollX)
	{
		DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.IOnGridScrollChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.OnHorizontalScrollChange (scrollX);
	}
#pragma warning restore 0169

	public unsafe void OnHorizontalScrollChange (int scrollX)
	{
		const string __id = "onHorizontalScrollChange.(I)V";
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		// The scrollX value is copied by value into the JNI argument, matching the "(I)V"
		// signature.
		__args [0] = new JniArgumentValue (scrollX);
		_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
	}

}
}
