/*
 * Binds an abstract Java cell-container appearance type to .NET and implements
 * IGridCellContainerAppearance by forwarding each member to Java. The color, line-thickness and
 * separator-width getters call Java virtual int methods. SetCellAppearance passes an
 * AppearanceBase into Java, and the protected AppearanceBase property reads and writes a Java
 * field directly. Each Java method also has a static pair, a cached delegate and an n_ callback,
 * named in its Register attribute, so Java calls on a managed subclass reach the .NET override.
 * Padding is abstract here; ImageCellContainerAppearance and SwitchCellContainerAppearance supply
 * it, each through its own peer table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Appearance {
	/// <summary>
	/// Abstract base. Its getters call into Java on every read and keep no managed copy of any
	/// value.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE1006:Naming Styles", Justification = "Name should match the Java underlying data.")]
	[global::Android.Runtime.Register ("com/devexpress/dxgrid/appearance/PaddingCellContainerAppearance", DoNotGenerateAcw=true)]
	public unsafe abstract class PaddingCellContainerAppearance : global::Java.Lang.Object, global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/field[@name='appearanceBase']"
		[Register ("appearanceBase")]
		protected global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase? AppearanceBase {
			// Reads the Java field named appearanceBase on each access rather than a cached value,
			// so changes made on the Java side are visible at once.
			get {
				// The field ID key is the field name, a dot, then its JNI type descriptor; it must
				// match the Java declaration.
				const string __id = "appearanceBase.Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// TransferLocalRef lets the wrapper own the local reference that GetObjectValue
				// returned.
				return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Writes straight into the Java field; no setter method on the Java side runs.
			set {
				const string __id = "appearanceBase.Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;";
				// Creates a temporary local reference to the value's Java object so that it can be
				// passed to SetValue.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					var __v = new JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __v);
				} finally {
					// Deletes the temporary reference in finally, so it is released even if
					// SetValue throws. Repeated writes therefore do not use up local reference
					// slots.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Peer table for the abstract Java class. The constructor, the getters, SetCellAppearance
		/// and the field accessors all resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/appearance/PaddingCellContainerAppearance", typeof (PaddingCellContainerAppearance));

		/// <summary>
		/// Handle to this Java class object. Subclasses keep their own class_ref.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Field lazily initialized by the .NET binding runtime.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Subclasses override this with their own table, so instance lookups resolve against
			// the most derived Java class.
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Field lazily initialized by the .NET binding runtime.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		protected override IntPtr ThresholdClass {
			// Used with ThresholdType to tell an instance of this exact type from a managed
			// subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Field lazily initialized by the .NET binding runtime.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. Subclasses chain to this constructor, passing the
		/// reference and ownership through.
		/// </summary>
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		protected PaddingCellContainerAppearance (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/constructor[@name='PaddingCellContainerAppearance' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public PaddingCellContainerAppearance () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a subclass or the runtime has bound the Java
			// object, so creation is skipped.
			if (Handle != IntPtr.Zero) {
				return;
			}

			// Uses GetType(), so the Java class created follows the runtime type. The abstract
			// Java class itself is never instantiated this way.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor only after the handle is registered, so a virtual call
			// made during construction finds the managed peer.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for getBackgroundColor. It is null until the handler method is first
		/// asked for it.
		/// </summary>
		static Delegate? cb_getBackgroundColor_GetBackgroundColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by name through the Register attribute's third argument rather than called
		/// directly, which is why the unused-member warning is turned off around it.
		/// </summary>
		static Delegate GetGetBackgroundColorHandler ()
		{
			// Builds the delegate on first request. JNINativeWrapper wraps n_GetBackgroundColor so
			// the call can cross from Java into managed code.
			if (cb_getBackgroundColor_GetBackgroundColor_I == null)
				cb_getBackgroundColor_GetBackgroundColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBackgroundColor);
			return cb_getBackgroundColor_GetBackgroundColor_I;
		}

		/// <summary>
		/// Java-to-.NET entry for getBackgroundColor. It borrows the this reference with
		/// DoNotTransfer and returns the possibly overridden managed value as a Java int.
		/// </summary>
		static int n_GetBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.BackgroundColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='getBackgroundColor' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public virtual unsafe int BackgroundColor {
			// Signature "()I" means a Java int return, so the color comes back as a raw int,
			// exactly as Java returned it.
			[global::Android.Runtime.Register ("getBackgroundColor", "()I", "GetGetBackgroundColorHandler")]
			get {
				const string __id = "getBackgroundColor.()I";
				// Virtual invoke, so a Java subclass's getBackgroundColor is the one that runs.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getBorderColor, filled on first request.
		/// </summary>
		static Delegate? cb_getBorderColor_GetBorderColor_I;
#pragma warning disable 0169
		static Delegate GetGetBorderColorHandler ()
		{
			if (cb_getBorderColor_GetBorderColor_I == null)
				cb_getBorderColor_GetBorderColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBorderColor);
			return cb_getBorderColor_GetBorderColor_I;
		}

		/// <summary>
		/// Java-to-.NET entry. It reads BorderColor on the managed peer so that a .NET override is
		/// seen by Java.
		/// </summary>
		static int n_GetBorderColor (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.BorderColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='getBorderColor' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public virtual unsafe int BorderColor {
			// Register ties the managed getter to the Java name getBorderColor and to
			// GetGetBorderColorHandler for callbacks.
			[global::Android.Runtime.Register ("getBorderColor", "()I", "GetGetBorderColorHandler")]
			get {
				const string __id = "getBorderColor.()I";
				// Returns the Java int unchanged, with no conversion.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getBottomBorderColor.
		/// </summary>
		static Delegate? cb_getBottomBorderColor_GetBottomBorderColor_I;
#pragma warning disable 0169
		static Delegate GetGetBottomBorderColorHandler ()
		{
			if (cb_getBottomBorderColor_GetBottomBorderColor_I == null)
				cb_getBottomBorderColor_GetBottomBorderColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBottomBorderColor);
			return cb_getBottomBorderColor_GetBottomBorderColor_I;
		}

		/// <summary>
		/// Java-to-.NET entry for the bottom border color. It follows the same borrow-and-read
		/// pattern as the other getters.
		/// </summary>
		static int n_GetBottomBorderColor (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.BottomBorderColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='getBottomBorderColor' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public virtual unsafe int BottomBorderColor {
			[global::Android.Runtime.Register ("getBottomBorderColor", "()I", "GetGetBottomBorderColorHandler")]
			get {
				const string __id = "getBottomBorderColor.()I";
				// Each read is a fresh JNI call; the result is not cached.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getFixedColumnSeparatorWidth.
		/// </summary>
		static Delegate? cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I;
#pragma warning disable 0169
		static Delegate GetGetFixedColumnSeparatorWidthHandler ()
		{
			if (cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I == null)
				cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFixedColumnSeparatorWidth);
			return cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I;
		}

		/// <summary>
		/// Java-to-.NET entry. It returns the managed FixedColumnSeparatorWidth to the Java caller.
		/// </summary>
		static int n_GetFixedColumnSeparatorWidth (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.FixedColumnSeparatorWidth;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='getFixedColumnSeparatorWidth' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public virtual unsafe int FixedColumnSeparatorWidth {
			// The width is a Java int in whatever units the Java side uses. No scaling happens
			// here.
			[global::Android.Runtime.Register ("getFixedColumnSeparatorWidth", "()I", "GetGetFixedColumnSeparatorWidthHandler")]
			get {
				const string __id = "getFixedColumnSeparatorWidth.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getHorizontalLineThickness.
		/// </summary>
		static Delegate? cb_getHorizontalLineThickness_GetHorizontalLineThickness_I;
#pragma warning disable 0169
		static Delegate GetGetHorizontalLineThicknessHandler ()
		{
			if (cb_getHorizontalLineThickness_GetHorizontalLineThickness_I == null)
				cb_getHorizontalLineThickness_GetHorizontalLineThickness_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHorizontalLineThickness);
			return cb_getHorizontalLineThickness_GetHorizontalLineThickness_I;
		}

		/// <summary>
		/// Java-to-.NET entry for the horizontal line thickness.
		/// </summary>
		static int n_GetHorizontalLineThickness (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.HorizontalLineThickness;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='getHorizontalLineThickness' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public virtual unsafe int HorizontalLineThickness {
			[global::Android.Runtime.Register ("getHorizontalLineThickness", "()I", "GetGetHorizontalLineThicknessHandler")]
			get {
				const string __id = "getHorizontalLineThickness.()I";
				// Virtual int call against this instance's Java object.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getSelectionColor.
		/// </summary>
		static Delegate? cb_getSelectionColor_GetSelectionColor_I;
#pragma warning disable 0169
		static Delegate GetGetSelectionColorHandler ()
		{
			if (cb_getSelectionColor_GetSelectionColor_I == null)
				cb_getSelectionColor_GetSelectionColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSelectionColor);
			return cb_getSelectionColor_GetSelectionColor_I;
		}

		/// <summary>
		/// Java-to-.NET entry for the selection color, read from the managed peer.
		/// </summary>
		static int n_GetSelectionColor (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SelectionColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='getSelectionColor' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public virtual unsafe int SelectionColor {
			[global::Android.Runtime.Register ("getSelectionColor", "()I", "GetGetSelectionColorHandler")]
			get {
				const string __id = "getSelectionColor.()I";
				// Returns the raw Java int.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for getVerticalLineThickness.
		/// </summary>
		static Delegate? cb_getVerticalLineThickness_GetVerticalLineThickness_I;
#pragma warning disable 0169
		static Delegate GetGetVerticalLineThicknessHandler ()
		{
			if (cb_getVerticalLineThickness_GetVerticalLineThickness_I == null)
				cb_getVerticalLineThickness_GetVerticalLineThickness_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetVerticalLineThickness);
			return cb_getVerticalLineThickness_GetVerticalLineThickness_I;
		}

		/// <summary>
		/// Java-to-.NET entry for the vertical line thickness.
		/// </summary>
		static int n_GetVerticalLineThickness (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.VerticalLineThickness;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='getVerticalLineThickness' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public virtual unsafe int VerticalLineThickness {
			[global::Android.Runtime.Register ("getVerticalLineThickness", "()I", "GetGetVerticalLineThicknessHandler")]
			get {
				const string __id = "getVerticalLineThickness.()I";
				// Virtual int call, mirroring HorizontalLineThickness.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached delegate for setCellAppearance, whose JNI signature takes one object and returns
		/// void.
		/// </summary>
		static Delegate? cb_setCellAppearance_SetCellAppearance_Lcom_devexpress_dxgrid_models_appearance_AppearanceBase__V;
#pragma warning disable 0169
		static Delegate GetSetCellAppearance_Lcom_devexpress_dxgrid_models_appearance_AppearanceBase_Handler ()
		{
			if (cb_setCellAppearance_SetCellAppearance_Lcom_devexpress_dxgrid_models_appearance_AppearanceBase__V == null)
				cb_setCellAppearance_SetCellAppearance_Lcom_devexpress_dxgrid_models_appearance_AppearanceBase__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCellAppearance_Lcom_devexpress_dxgrid_models_appearance_AppearanceBase_);
			return cb_setCellAppearance_SetCellAppearance_Lcom_devexpress_dxgrid_models_appearance_AppearanceBase__V;
		}

		/// <summary>
		/// Java-to-.NET entry. Both the instance and the argument are borrowed references owned by
		/// the Java caller's frame, hence DoNotTransfer for each.
		/// </summary>
		static void n_SetCellAppearance_Lcom_devexpress_dxgrid_models_appearance_AppearanceBase_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cellAppearance)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var cellAppearance = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (native_cellAppearance, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the managed SetCellAppearance, so a .NET override receives the call.
			__this.SetCellAppearance (cellAppearance);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='setCellAppearance' and count(parameter)=1 and parameter[1][@type='com.devexpress.dxgrid.models.appearance.AppearanceBase']]"
		[global::Android.Runtime.Register ("setCellAppearance", "(Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;)V", "GetSetCellAppearance_Lcom_devexpress_dxgrid_models_appearance_AppearanceBase_Handler")]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public virtual unsafe void SetCellAppearance (global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase? cellAppearance)
		{
			// The key encodes a single AppearanceBase parameter; it must match the Java method
			// exactly.
			const string __id = "setCellAppearance.(Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;)V";
			try {
				// Space on the stack for the single JNI argument, valid only for the duration of
				// this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument is passed to Java as a zero handle, that is, a Java null;
				// otherwise the wrapper's existing handle is passed.
				__args [0] = new JniArgumentValue ((cellAppearance == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cellAppearance).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the managed wrapper alive until the Java call returns, so its handle is
				// not released while Java is still using it.
				global::System.GC.KeepAlive (cellAppearance);
			}
		}

		/// <summary>
		/// Cached delegate for getPadding. It lets Java reach a managed subclass's Padding even
		/// though Padding is abstract here.
		/// </summary>
		static Delegate? cb_getPadding_GetPadding_Landroid_graphics_Rect_;
#pragma warning disable 0169
		static Delegate GetGetPaddingHandler ()
		{
			if (cb_getPadding_GetPadding_Landroid_graphics_Rect_ == null)
				cb_getPadding_GetPadding_Landroid_graphics_Rect_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPadding);
			return cb_getPadding_GetPadding_Landroid_graphics_Rect_;
		}

		/// <summary>
		/// Java-to-.NET entry. It reads Padding on the peer, which must be a subclass because this
		/// class is abstract, and returns a new local reference to the Rect.
		/// </summary>
		static IntPtr n_GetPadding (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Padding);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='PaddingCellContainerAppearance']/method[@name='getPadding' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public abstract global::Android.Graphics.Rect? Padding {
			// Abstract: every concrete subclass must supply Padding. The Register attribute is
			// repeated here so the Java name and handler apply to overrides.
			[global::Android.Runtime.Register ("getPadding", "()Landroid/graphics/Rect;", "GetGetPaddingHandler")]
			get;
		}

	}
}
