/*
 * Wraps a Java object that implements the grid cell container appearance interface, so managed
 * code can read its colors, line thicknesses, separator width and padding as ordinary C#
 * properties. Each property getter calls the matching Java getter through the shared peer-members
 * field, naming it by a JNI name-and-descriptor string. Each property is paired with a static n_
 * callback and a handler that builds and caches a delegate for that callback. The callback runs
 * the other way: it turns a native this-handle into the managed interface and reads the same
 * property. No state is kept beyond the wrapped Java handle, and the getters can be called in any
 * order.
 */
#pragma warning disable 1591

using System;

namespace DevExpress.Android.Grid.Appearance
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridCellContainerAppearance']"
	[global::Android.Runtime.Register ("com/devexpress/mivafen/appearance/GridCellContainerAppearance", DoNotGenerateAcw=true)]
	internal class IGridCellContainerAppearanceInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance {
		/// <summary>
		/// One peer-members table shared by every instance. It binds the Java interface name to
		/// this managed type and resolves the method that each getter below names by its descriptor
		/// string.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance = new global::Android.Runtime.XAPeerMembers ("com/devexpress/mivafen/appearance/GridCellContainerAppearance", typeof (IGridCellContainerAppearanceInvoker));
		/// <summary>
		/// Hands the base Java.Lang.Object the same shared table, so any JNI call the base class
		/// makes also resolves against the interface's Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance; }
		}

		/// <summary>
		/// JNI class handle of the interface, read from the shared table instead of being looked up
		/// again by name.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both read the same shared table. The Java class handle
		/// and the managed type reported to the base class therefore always describe the one
		/// registered interface.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java object. The transfer value decides whether this wrapper takes
		/// over the incoming JNI reference or leaves it with the caller, so it must match how the
		/// handle was obtained.
		/// </summary>
		public IGridCellContainerAppearanceInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Cached callback delegate; it stays null until GetGetBackgroundColorHandler first runs.
		/// </summary>
		static Delegate? cb_getBackgroundColor_GetBackgroundColor_I;
#pragma warning disable 0169
		/// <summary>
		/// On the first call, wraps n_GetBackgroundColor with JNINativeWrapper.CreateDelegate, cast
		/// to the marshal signature that takes two native pointers and returns an int (the PP_I
		/// suffix). Every later call returns the cached delegate.
		/// </summary>
		static Delegate GetGetBackgroundColorHandler ()
		{
			if (cb_getBackgroundColor_GetBackgroundColor_I == null)
				cb_getBackgroundColor_GetBackgroundColor_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBackgroundColor);
			return cb_getBackgroundColor_GetBackgroundColor_I;
		}

		/// <summary>
		/// Receives the JNI environment and the Java this-handle. DoNotTransfer leaves the incoming
		/// reference owned by the JNI call, and the lookup yields the managed object behind it,
		/// whose BackgroundColor is returned as a plain int.
		/// </summary>
		static int n_GetBackgroundColor (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.BackgroundColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Asks the Java object on every read and caches nothing, so a value changed on the Java
		/// side shows up at the next access.
		/// </summary>
		public unsafe int BackgroundColor {
			get {
				const string __id = "getBackgroundColor.()I";
				// The abstract-method invoke dispatches virtually on the wrapped object; null
				// passes no argument array, matching the empty parameter list.
				var __rm = _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getBorderColor_GetBorderColor_I;
#pragma warning disable 0169
		static Delegate GetGetBorderColorHandler ()
		{
			if (cb_getBorderColor_GetBorderColor_I == null)
				cb_getBorderColor_GetBorderColor_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBorderColor);
			return cb_getBorderColor_GetBorderColor_I;
		}

		static int n_GetBorderColor (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.BorderColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same forwarding as BackgroundColor, aimed at getBorderColor; the int comes back
		/// unconverted.
		/// </summary>
		public unsafe int BorderColor {
			get {
				const string __id = "getBorderColor.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getBottomBorderColor_GetBottomBorderColor_I;
#pragma warning disable 0169
		static Delegate GetGetBottomBorderColorHandler ()
		{
			if (cb_getBottomBorderColor_GetBottomBorderColor_I == null)
				cb_getBottomBorderColor_GetBottomBorderColor_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBottomBorderColor);
			return cb_getBottomBorderColor_GetBottomBorderColor_I;
		}

		static int n_GetBottomBorderColor (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.BottomBorderColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Bottom-edge color, read through its own descriptor, separately from BorderColor.
		/// </summary>
		public unsafe int BottomBorderColor {
			get {
				const string __id = "getBottomBorderColor.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I;
#pragma warning disable 0169
		static Delegate GetGetFixedColumnSeparatorWidthHandler ()
		{
			if (cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I == null)
				cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFixedColumnSeparatorWidth);
			return cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I;
		}

		static int n_GetFixedColumnSeparatorWidth (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.FixedColumnSeparatorWidth;
		}
#pragma warning restore 0169

		/// <summary>
		/// The width is returned exactly as the Java getter gives it, with no unit conversion or
		/// range check on the managed side.
		/// </summary>
		public unsafe int FixedColumnSeparatorWidth {
			get {
				const string __id = "getFixedColumnSeparatorWidth.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getHorizontalLineThickness_GetHorizontalLineThickness_I;
#pragma warning disable 0169
		static Delegate GetGetHorizontalLineThicknessHandler ()
		{
			if (cb_getHorizontalLineThickness_GetHorizontalLineThickness_I == null)
				cb_getHorizontalLineThickness_GetHorizontalLineThickness_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHorizontalLineThickness);
			return cb_getHorizontalLineThickness_GetHorizontalLineThickness_I;
		}

		static int n_GetHorizontalLineThickness (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.HorizontalLineThickness;
		}
#pragma warning restore 0169

		/// <summary>
		/// Horizontal thickness; VerticalLineThickness further down reads its value through a
		/// separate Java getter.
		/// </summary>
		public unsafe int HorizontalLineThickness {
			get {
				const string __id = "getHorizontalLineThickness.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getPadding_GetPadding_Landroid_graphics_Rect_;
#pragma warning disable 0169
		static Delegate GetGetPaddingHandler ()
		{
			// PP_L marks a callback whose result is an object handle, not a primitive, because
			// Padding returns a Rect.
			if (cb_getPadding_GetPadding_Landroid_graphics_Rect_ == null)
				cb_getPadding_GetPadding_Landroid_graphics_Rect_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPadding);
			return cb_getPadding_GetPadding_Landroid_graphics_Rect_;
		}

		static IntPtr n_GetPadding (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle turns the managed Rect back into a JNI local reference, which
			// becomes the Java caller's return value.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Padding);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns a managed Rect wrapping the Java object; the nullable type lets a missing
		/// padding surface as null.
		/// </summary>
		public unsafe global::Android.Graphics.Rect? Padding {
			get {
				// A descriptor ending in Landroid/graphics/Rect; declares an object result, so the
				// object-returning invoke is used instead of the Int32 one.
				const string __id = "getPadding.()Landroid/graphics/Rect;";
				var __rm = _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// TransferLocalRef hands the local reference returned by the call over to the
				// wrapper, which then takes charge of releasing it.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getSelectionColor_GetSelectionColor_I;
#pragma warning disable 0169
		static Delegate GetGetSelectionColorHandler ()
		{
			if (cb_getSelectionColor_GetSelectionColor_I == null)
				cb_getSelectionColor_GetSelectionColor_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSelectionColor);
			return cb_getSelectionColor_GetSelectionColor_I;
		}

		static int n_GetSelectionColor (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SelectionColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Highlight color for the container, forwarded unchanged from getSelectionColor.
		/// </summary>
		public unsafe int SelectionColor {
			get {
				const string __id = "getSelectionColor.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getVerticalLineThickness_GetVerticalLineThickness_I;
#pragma warning disable 0169
		static Delegate GetGetVerticalLineThicknessHandler ()
		{
			if (cb_getVerticalLineThickness_GetVerticalLineThickness_I == null)
				cb_getVerticalLineThickness_GetVerticalLineThickness_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetVerticalLineThickness);
			return cb_getVerticalLineThickness_GetVerticalLineThickness_I;
		}

		static int n_GetVerticalLineThickness (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.VerticalLineThickness;
		}
#pragma warning restore 0169

		/// <summary>
		/// Vertical counterpart of HorizontalLineThickness, using the same int descriptor pattern.
		/// </summary>
		public unsafe int VerticalLineThickness {
			get {
				const string __id = "getVerticalLineThickness.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridCellContainerAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

	}
}
