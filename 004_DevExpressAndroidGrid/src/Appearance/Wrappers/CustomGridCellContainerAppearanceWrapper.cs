/*
 * Exposes a Java grid cell container appearance class to .NET; each instance is built from an
 * IGridCellContainerAppearance and an AppearanceBase. Each property getter calls the matching Java
 * getter on this instance through the shared _members table. Each static Get…Handler and n_… pair
 * lets Java call back into a managed subclass that overrides the property. The Register attributes
 * link Java method names, JNI signatures and handler names only by string, so a rename or
 * signature change on one side breaks the link without a compile error. The constructor must
 * finish before any getter runs, because every getter passes this instance's handle to JNI.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Appearance.Wrappers {
	/// <summary>
	/// Maps this class onto the existing Java class named in the string. DoNotGenerateAcw means no
	/// Android callable wrapper is produced for this class itself; a managed subclass still gets
	/// its own.
	/// </summary>
	[global::Android.Runtime.Register("com/devexpress/dxgrid/appearance/wrappers/CustomGridCellContainerAppearanceWrapper", DoNotGenerateAcw=true)]
	public class CustomGridCellContainerAppearanceWrapper : global::Java.Lang.Object, global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance {
		/// <summary>
		/// One table for the whole class. It caches the Java class reference and the method IDs
		/// looked up from the "name.signature" strings below. The typeof argument lets it tell an
		/// instance of this class from a managed subclass.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/appearance/wrappers/CustomGridCellContainerAppearanceWrapper", typeof (CustomGridCellContainerAppearanceWrapper));
		/// <summary>
		/// Raw JNI class handle, taken from the same cached peer type as ThresholdClass; 'new'
		/// hides the base member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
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
		/// ThresholdClass and ThresholdType mark this class as the point where the bound Java type
		/// ends and managed subclasses begin.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer decides whether
		/// this wrapper takes ownership of javaReference.
		/// </summary>
		protected CustomGridCellContainerAppearanceWrapper (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// The JNI signature must match the Java constructor's parameter types exactly, and it is
		/// repeated verbatim in both create calls below.
		/// </summary>
		[Register (".ctor", "(Lcom/devexpress/dxgrid/appearance/GridCellContainerAppearance;Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;)V", "")]
		public unsafe CustomGridCellContainerAppearanceWrapper (global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance gridCellContainerAppearance, global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase customAppearanceBase) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists, for example when Java
			// created it first and the runtime is attaching this managed peer. Creating another
			// here would leave a second, orphaned Java instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two argument slots on the stack, valid only until the constructor returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null argument becomes a null Java reference. A non-null argument must derive
				// from Java.Lang.Object, or the explicit cast throws InvalidCastException.
				__args [0] = new JniArgumentValue (gridCellContainerAppearance == null ? IntPtr.Zero : ((global::Java.Lang.Object) gridCellContainerAppearance).Handle);
				__args [1] = new JniArgumentValue ((customAppearanceBase == null) ? IntPtr.Zero : ((global::Java.Lang.Object) customAppearanceBase).Handle);
				// Allocates the Java object for GetType(), so a managed subclass gets an instance
				// of its own Java wrapper class instead of the bound class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/devexpress/dxgrid/appearance/GridCellContainerAppearance;Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;)V", GetType (), __args);
				// Takes ownership of the returned local reference and binds this peer before the
				// Java constructor runs. Callbacks made during construction can then find this
				// managed object.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same signature and arguments on the object
				// allocated above.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/devexpress/dxgrid/appearance/GridCellContainerAppearance;Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;)V", this, __args);
			} finally {
				// Keeps both arguments reachable until the Java call is done, so their Java
				// references are not released while their raw handles sit in __args.
				global::System.GC.KeepAlive (gridCellContainerAppearance);
				global::System.GC.KeepAlive (customAppearanceBase);
			}
		}

		/// <summary>
		/// Cached marshalling delegate; it stays null until Java first asks for the handler.
		/// </summary>
		static Delegate? cb_getBackgroundColor_GetBackgroundColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Not called from C#; it is reached only through the handler name in BackgroundColor's
		/// Register attribute. It builds the delegate on first request and returns the cached one
		/// afterwards.
		/// </summary>
		static Delegate GetGetBackgroundColorHandler ()
		{
			if (cb_getBackgroundColor_GetBackgroundColor_I == null)
				cb_getBackgroundColor_GetBackgroundColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBackgroundColor);
			return cb_getBackgroundColor_GetBackgroundColor_I;
		}

		/// <summary>
		/// Java's entry point for getBackgroundColor on a managed subclass. It finds the managed
		/// object for native__this without taking ownership, because JNI owns that reference.
		/// Reading BackgroundColor then runs the subclass override if there is one.
		/// </summary>
		static int n_GetBackgroundColor (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Wrappers.CustomGridCellContainerAppearanceWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.BackgroundColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual so that subclasses can override it. For an instance of a managed subclass,
		/// InvokeVirtualInt32Method calls this class's Java implementation directly. That way an
		/// override that calls base does not loop back through n_GetBackgroundColor.
		/// </summary>
		public virtual unsafe int BackgroundColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridCellContainerAppearanceWrapper']/method[@name='getBackgroundColor' and count(parameter)=0]"
			[Register ("getBackgroundColor", "()I", "GetGetBackgroundColorHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getBackgroundColor.()I", this, null);
			}
		}

		/// <summary>
		/// Same cache, handler and callback pattern as BackgroundColor. The field name, handler
		/// name and n_ method must stay in step with the Register attribute on BorderColor.
		/// </summary>
		static Delegate? cb_getBorderColor_GetBorderColor_I;
#pragma warning disable 0169
		static Delegate GetGetBorderColorHandler ()
		{
			if (cb_getBorderColor_GetBorderColor_I == null)
				cb_getBorderColor_GetBorderColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBorderColor);
			return cb_getBorderColor_GetBorderColor_I;
		}

		static int n_GetBorderColor (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Wrappers.CustomGridCellContainerAppearanceWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.BorderColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the int from Java getBorderColor unchanged; no conversion is applied on the
		/// managed side.
		/// </summary>
		public virtual unsafe int BorderColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridCellContainerAppearanceWrapper']/method[@name='getBorderColor' and count(parameter)=0]"
			[Register ("getBorderColor", "()I", "GetGetBorderColorHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getBorderColor.()I", this, null);
			}
		}

		/// <summary>
		/// Handler cache for the bottom border colour getter, filled the first time Java asks for
		/// it.
		/// </summary>
		static Delegate? cb_getBottomBorderColor_GetBottomBorderColor_I;
#pragma warning disable 0169
		static Delegate GetGetBottomBorderColorHandler ()
		{
			if (cb_getBottomBorderColor_GetBottomBorderColor_I == null)
				cb_getBottomBorderColor_GetBottomBorderColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBottomBorderColor);
			return cb_getBottomBorderColor_GetBottomBorderColor_I;
		}

		static int n_GetBottomBorderColor (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Wrappers.CustomGridCellContainerAppearanceWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.BottomBorderColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Like BorderColor, this passes the Java int straight through.
		/// </summary>
		public virtual unsafe int BottomBorderColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridCellContainerAppearanceWrapper']/method[@name='getBottomBorderColor' and count(parameter)=0]"
			[Register ("getBottomBorderColor", "()I", "GetGetBottomBorderColorHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getBottomBorderColor.()I", this, null);
			}
		}

		/// <summary>
		/// Handler cache for the fixed column separator width getter.
		/// </summary>
		static Delegate? cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I;
#pragma warning disable 0169
		static Delegate GetGetFixedColumnSeparatorWidthHandler ()
		{
			if (cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I == null)
				cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFixedColumnSeparatorWidth);
			return cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I;
		}

		static int n_GetFixedColumnSeparatorWidth (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Wrappers.CustomGridCellContainerAppearanceWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FixedColumnSeparatorWidth;
		}
#pragma warning restore 0169

		/// <summary>
		/// Int result from Java, returned unchanged.
		/// </summary>
		public virtual unsafe int FixedColumnSeparatorWidth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridCellContainerAppearanceWrapper']/method[@name='getFixedColumnSeparatorWidth' and count(parameter)=0]"
			[Register ("getFixedColumnSeparatorWidth", "()I", "GetGetFixedColumnSeparatorWidthHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getFixedColumnSeparatorWidth.()I", this, null);
			}
		}

		/// <summary>
		/// Handler cache for the horizontal line thickness getter.
		/// </summary>
		static Delegate? cb_getHorizontalLineThickness_GetHorizontalLineThickness_I;
#pragma warning disable 0169
		static Delegate GetGetHorizontalLineThicknessHandler ()
		{
			if (cb_getHorizontalLineThickness_GetHorizontalLineThickness_I == null)
				cb_getHorizontalLineThickness_GetHorizontalLineThickness_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHorizontalLineThickness);
			return cb_getHorizontalLineThickness_GetHorizontalLineThickness_I;
		}

		static int n_GetHorizontalLineThickness (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Wrappers.CustomGridCellContainerAppearanceWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HorizontalLineThickness;
		}
#pragma warning restore 0169

		/// <summary>
		/// Int result from Java, returned unchanged.
		/// </summary>
		public virtual unsafe int HorizontalLineThickness {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridCellContainerAppearanceWrapper']/method[@name='getHorizontalLineThickness' and count(parameter)=0]"
			[Register ("getHorizontalLineThickness", "()I", "GetGetHorizontalLineThicknessHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getHorizontalLineThickness.()I", this, null);
			}
		}

		/// <summary>
		/// Unlike the int getters, this handler uses the _JniMarshal_PP_L shape, which returns an
		/// object reference instead of an int.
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
		/// Hands the managed Rect back to Java as a new local reference, which the JNI caller then
		/// owns.
		/// </summary>
		static IntPtr n_GetPadding (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Wrappers.CustomGridCellContainerAppearanceWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Padding);
		}
#pragma warning restore 0169

		/// <summary>
		/// Each call wraps the Rect that Java returns, so edits to the result affect only whatever
		/// object Java handed back.
		/// </summary>
		public virtual unsafe global::Android.Graphics.Rect Padding {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridCellContainerAppearanceWrapper']/method[@name='getPadding' and count(parameter)=0]"
			[Register ("getPadding", "()Landroid/graphics/Rect;", "GetGetPaddingHandler")]
			get {
				// TransferLocalRef makes the wrapper take over the local reference returned by the
				// call. The '!' only silences the nullable warning and performs no check.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPadding.()Landroid/graphics/Rect;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Handler cache for the selection colour getter.
		/// </summary>
		static Delegate? cb_getSelectionColor_GetSelectionColor_I;
#pragma warning disable 0169
		static Delegate GetGetSelectionColorHandler ()
		{
			if (cb_getSelectionColor_GetSelectionColor_I == null)
				cb_getSelectionColor_GetSelectionColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSelectionColor);
			return cb_getSelectionColor_GetSelectionColor_I;
		}

		static int n_GetSelectionColor (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Wrappers.CustomGridCellContainerAppearanceWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SelectionColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Int result from Java, returned unchanged.
		/// </summary>
		public virtual unsafe int SelectionColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridCellContainerAppearanceWrapper']/method[@name='getSelectionColor' and count(parameter)=0]"
			[Register ("getSelectionColor", "()I", "GetGetSelectionColorHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getSelectionColor.()I", this, null);
			}
		}

		/// <summary>
		/// Handler cache for the vertical line thickness getter, the last of the overridable
		/// properties.
		/// </summary>
		static Delegate? cb_getVerticalLineThickness_GetVerticalLineThickness_I;
#pragma warning disable 0169
		static Delegate GetGetVerticalLineThicknessHandler ()
		{
			if (cb_getVerticalLineThickness_GetVerticalLineThickness_I == null)
				cb_getVerticalLineThickness_GetVerticalLineThickness_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetVerticalLineThickness);
			return cb_getVerticalLineThickness_GetVerticalLineThickness_I;
		}

		static int n_GetVerticalLineThickness (nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.Wrappers.CustomGridCellContainerAppearanceWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.VerticalLineThickness;
		}
#pragma warning restore 0169

		/// <summary>
		/// Int result from Java, returned unchanged, like HorizontalLineThickness.
		/// </summary>
		public virtual unsafe int VerticalLineThickness {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridCellContainerAppearanceWrapper']/method[@name='getVerticalLineThickness' and count(parameter)=0]"
			[Register ("getVerticalLineThickness", "()I", "GetGetVerticalLineThicknessHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getVerticalLineThickness.()I", this, null);
			}
		}
	}
}
