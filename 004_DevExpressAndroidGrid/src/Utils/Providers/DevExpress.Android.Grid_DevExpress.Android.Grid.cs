/*
 * Lets managed code call Java objects that implement two row-height provider interfaces, and lets
 * Java call back into managed implementations of them. Each invoker class wraps a JNI handle, and
 * its properties call the Java method through one static JniPeerMembers table per class, looking
 * the method up by name and JNI signature. The static n_ methods run the other way: Java passes an
 * environment pointer and an object handle, and the method finds the managed object for that
 * handle and reads the matching property. The Get...Handler methods build the delegate for each n_
 * method on first request and keep it in a static field, so later requests reuse the same
 * delegate.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Utils.Providers {

// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.mivafen.utils.providers']/interface[@name='GroupRowHeightProvider']"
[global::Android.Runtime.Register("com/devexpress/mivafen/utils/providers/GroupRowHeightProvider", DoNotGenerateAcw=true)]
internal partial class IGroupRowHeightProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.IGroupRowHeightProvider {
	/// <summary>
	/// Cached callback delegates, one per Java method. Each stays null until its Get...Handler
	/// method is first called.
	/// </summary>
	static Delegate cb_getFixedGroupRowHeight_GetFixedGroupRowHeight_Z;
	static Delegate cb_getGroupRowHeight_GetGroupRowHeight_I;
	/// <summary>
	/// Handle of the Java class reference held by the static peer-members table. It is read from
	/// that table on each access, not stored separately.
	/// </summary>
	static IntPtr java_class_ref {
		get {
			return _members_com_devexpress_mivafen_utils_providers_GroupRowHeightProvider.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Hands the base Java.Lang.Object the per-class table, so instance calls resolve against the
	/// GroupRowHeightProvider Java type.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers { get { return _members_com_devexpress_mivafen_utils_providers_GroupRowHeightProvider; } }

	/// <summary>
	/// ThresholdClass and ThresholdType tell the base class which Java class and which managed type
	/// this wrapper stands for.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members_com_devexpress_mivafen_utils_providers_GroupRowHeightProvider.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members_com_devexpress_mivafen_utils_providers_GroupRowHeightProvider.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing JNI handle. The transfer argument decides whether this wrapper takes over
	/// the reference or only borrows it.
	/// </summary>
	public IGroupRowHeightProviderInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) {}

	static Delegate GetGetFixedGroupRowHeightHandler ()
	{
		// The check-then-assign creates the wrapped delegate only once.
		// JNINativeWrapper.CreateDelegate wraps n_GetFixedGroupRowHeight before it is handed to
		// the native side.
		if (cb_getFixedGroupRowHeight_GetFixedGroupRowHeight_Z == null)
			cb_getFixedGroupRowHeight_GetFixedGroupRowHeight_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_GetFixedGroupRowHeight));
		return cb_getFixedGroupRowHeight_GetFixedGroupRowHeight_Z;
	}

	/// <summary>
	/// Entry point for Java calls into a managed implementation. It has no instance, so it maps
	/// native__this back to the managed object first.
	/// </summary>
	static bool n_GetFixedGroupRowHeight (IntPtr jnienv, IntPtr native__this)
	{
		// DoNotTransfer borrows the incoming handle, so the managed side does not take ownership
		// of the caller's JNI reference.
		global::DevExpress.Android.Grid.Utils.Providers.IGroupRowHeightProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IGroupRowHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.FixedGroupRowHeight;
	}
	
	public unsafe bool FixedGroupRowHeight
	{
		get {
			const string __id = "getFixedGroupRowHeight.()Z";
			// "()Z" is the JNI descriptor for a method with no arguments that returns a boolean.
			// The call is dispatched on the wrapped Java object through this class's method table.
			return _members_com_devexpress_mivafen_utils_providers_GroupRowHeightProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
		}
	}

	/// <summary>
	/// Same lazy caching as the fixed-height handler, but with the int-returning marshal delegate
	/// type, which matches the "()I" signature.
	/// </summary>
	static Delegate GetGetGroupRowHeightHandler ()
	{
		if (cb_getGroupRowHeight_GetGroupRowHeight_I == null)
			cb_getGroupRowHeight_GetGroupRowHeight_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetGroupRowHeight));
		return cb_getGroupRowHeight_GetGroupRowHeight_I;
	}

	/// <summary>
	/// Reverse call path for getGroupRowHeight. It maps the Java handle to the managed
	/// implementation and returns its GroupRowHeight.
	/// </summary>
	static int n_GetGroupRowHeight (IntPtr jnienv, IntPtr native__this)
	{
		global::DevExpress.Android.Grid.Utils.Providers.IGroupRowHeightProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IGroupRowHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.GroupRowHeight;
	}
	
	public unsafe int GroupRowHeight
	{
		get {
			// "()I" is the descriptor for a no-argument method that returns an int. Any mismatch
			// with the Java declaration would make the method lookup fail at run time.
			const string __id = "getGroupRowHeight.()I";
			return _members_com_devexpress_mivafen_utils_providers_GroupRowHeightProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}
	}

	/// <summary>
	/// Binds the JNI class name to this invoker type. Every member above reaches the Java side
	/// through this single static table.
	/// </summary>
	static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_GroupRowHeightProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/GroupRowHeightProvider", typeof (IGroupRowHeightProviderInvoker));
}
// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.mivafen.utils.providers']/interface[@name='ItemHeightProvider']"
[global::Android.Runtime.Register("com/devexpress/mivafen/utils/providers/ItemHeightProvider", DoNotGenerateAcw=true)]
internal partial class IItemHeightProviderInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider {
	/// <summary>
	/// One lazily created delegate per ItemHeightProvider method: getDefaultHeight, getFixedHeight
	/// and isFixedHeight.
	/// </summary>
	static Delegate cb_getDefaultHeight_GetDefaultHeight_I;
	static Delegate cb_getFixedHeight_GetFixedHeight_I;
	static Delegate cb_isFixedHeight_IsFixedHeight_Z;
	/// <summary>
	/// Handle of the ItemHeightProvider Java class, read from the peer-members table on each
	/// access.
	/// </summary>
	static IntPtr java_class_ref {
		get {
			return _members_com_devexpress_mivafen_utils_providers_ItemHeightProvider.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers { get { return _members_com_devexpress_mivafen_utils_providers_ItemHeightProvider; } }

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members_com_devexpress_mivafen_utils_providers_ItemHeightProvider.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members_com_devexpress_mivafen_utils_providers_ItemHeightProvider.ManagedPeerType; }
	}

	/// <summary>
	/// Like the other invoker, it wraps a handle received from Java, and transfer governs ownership
	/// of that reference.
	/// </summary>
	public IItemHeightProviderInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) {}

	/// <summary>
	/// Built on the first request and returned unchanged afterwards.
	/// </summary>
	static Delegate GetGetDefaultHeightHandler ()
	{
		if (cb_getDefaultHeight_GetDefaultHeight_I == null)
			cb_getDefaultHeight_GetDefaultHeight_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetDefaultHeight));
		return cb_getDefaultHeight_GetDefaultHeight_I;
	}

	/// <summary>
	/// Maps the Java handle back to the managed IItemHeightProvider and returns its DefaultHeight
	/// as the Java int result.
	/// </summary>
	static int n_GetDefaultHeight (IntPtr jnienv, IntPtr native__this)
	{
		global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.DefaultHeight;
	}
	
	/// <summary>
	/// Calls getDefaultHeight with no arguments on the wrapped Java object and returns its int.
	/// </summary>
	public unsafe int DefaultHeight
	{
		get {
			const string __id = "getDefaultHeight.()I";
			return _members_com_devexpress_mivafen_utils_providers_ItemHeightProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}
	}

	static Delegate GetGetFixedHeightHandler ()
	{
		if (cb_getFixedHeight_GetFixedHeight_I == null)
			cb_getFixedHeight_GetFixedHeight_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetFixedHeight));
		return cb_getFixedHeight_GetFixedHeight_I;
	}

	static int n_GetFixedHeight (IntPtr jnienv, IntPtr native__this)
	{
		global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.FixedHeight;
	}
	
	/// <summary>
	/// Both FixedHeight and DefaultHeight use the "()I" shape and differ only in the Java method
	/// name they look up.
	/// </summary>
	public unsafe int FixedHeight
	{
		get {
			const string __id = "getFixedHeight.()I";
			return _members_com_devexpress_mivafen_utils_providers_ItemHeightProvider.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}
	}

	/// <summary>
	/// Uses the boolean marshal delegate type because isFixedHeight has the "()Z" signature.
	/// </summary>
	static Delegate GetIsFixedHeightHandler ()
	{
		if (cb_isFixedHeight_IsFixedHeight_Z == null)
			cb_isFixedHeight_IsFixedHeight_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsFixedHeight));
		return cb_isFixedHeight_IsFixedHeight_Z;
	}

	/// <summary>
	/// Unlike the others, the Java name here starts with "is" rather than "get", and the managed
	/// property is IsFixedHeight.
	/// </summary>
	static bool n_IsFixedHeight (IntPtr jnienv, IntPtr native__this)
	{
		global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Utils.Providers.IItemHeightProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.IsFixedHeight;
	}
	
	/// <summary>
	/// Asks the wrapped Java object whether item height is fixed. The call carries no arguments, so
	/// the argument pointer passed is null.
	/// </summary>
	public unsafe bool IsFixedHeight
	{
		get {
			const string __id = "isFixedHeight.()Z";
			return _members_com_devexpress_mivafen_utils_providers_ItemHeightProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
		}
	}

	/// <summary>
	/// Table for the ItemHeightProvider Java type. It is kept separate from the
	/// GroupRowHeightProvider table so each invoker resolves methods only against its own class.
	/// </summary>
	static readonly JniPeerMembers _members_com_devexpress_mivafen_utils_providers_ItemHeightProvider = new XAPeerMembers ("com/devexpress/mivafen/utils/providers/ItemHeightProvider", typeof (IItemHeightProviderInvoker));
}

}

#pragma warning restore 1591
