/*
 * Lets managed code call a Java object that implements the ObjectLambda interface, and lets Java
 * call back into a managed implementation. A managed call to Action goes out through JNI, naming
 * the Java method by its name and signature. A call from Java arrives at the static n_ method,
 * which finds the managed peer for the Java handle and forwards the argument to its Action. All
 * instances share one static JniPeerMembers table, which supplies the class handle, the managed
 * type and the method lookups.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace DevExpress.Android.Grid.Utils {

// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.dxgrid.utils']/interface[@name='ObjectLambda']"
[global::Android.Runtime.Register ("com/devexpress/dxgrid/utils/ObjectLambda", DoNotGenerateAcw=true)]
internal class IObjectLambdaInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.IObjectLambda {
	/// <summary>
	/// This table is keyed by the Java class name and this type, and every member lookup below
	/// resolves against it.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/utils/ObjectLambda", typeof (IObjectLambdaInvoker));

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

	public IObjectLambdaInvoker (nint handle, JniHandleOwnership transfer) : base (handle, transfer) {}

	static Delegate cb_Action_Action_Ljava_lang_Object__V;
#pragma warning disable 0169
	/// <summary>
	/// Creates the marshalling delegate around n_Action_Ljava_lang_Object_ on the first request and
	/// returns the cached delegate after that.
	/// </summary>
	static Delegate GetAction_Ljava_lang_Object_Handler ()
	{
		if (cb_Action_Action_Ljava_lang_Object__V == null)
			cb_Action_Action_Ljava_lang_Object__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Action_Ljava_lang_Object_);
		return cb_Action_Action_Ljava_lang_Object__V;
	}

	static void n_Action_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		// DoNotTransfer leaves ownership of the incoming JNI references with the caller, so these
		// lookups do not release them.
		DevExpress.Android.Grid.Utils.IObjectLambda __this = global::Java.Lang.Object.GetObject<DevExpress.Android.Grid.Utils.IObjectLambda> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Java.Lang.Object? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
		__this.Action (p0);
	}
#pragma warning restore 0169

	public unsafe void Action (global::Java.Lang.Object p0)
	{
		// This is the method name plus its JNI signature, meaning one java.lang.Object argument
		// and a void return.
		const string __id = "Action.(Ljava/lang/Object;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null argument becomes IntPtr.Zero, which Java receives as a null reference.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		} finally {
			// Keeps p0 reachable until the JNI call returns, so the Java reference behind its
			// Handle stays valid for the whole call.
			global::System.GC.KeepAlive (p0);
		}
	}

}
}
