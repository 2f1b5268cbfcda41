/*
 * Exposes the Java switch-cell container appearance class to .NET as a concrete
 * PaddingCellContainerAppearance whose only addition is Padding. Its own _members table resolves
 * the constructor and getPadding against this Java class rather than the base. From .NET, Padding
 * calls getPadding virtually. From Java, getPadding on a managed subclass reaches n_GetPadding
 * through the handler in the Register attribute. Colors, thicknesses and SetCellAppearance are
 * inherited unchanged from the base.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Appearance {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='SwitchCellContainerAppearance']"
	[global::Android.Runtime.Register ("com/devexpress/dxgrid/appearance/SwitchCellContainerAppearance", DoNotGenerateAcw=true)]
	public class SwitchCellContainerAppearance : global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance {
		/// <summary>
		/// Peer table for this Java class. Its "name.signature" lookups must match the Java class
		/// exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/appearance/SwitchCellContainerAppearance", typeof (SwitchCellContainerAppearance));

		/// <summary>
		/// Handle to this class's Java class object, separate from the base's.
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
			// Gives the runtime this class's table for instances of this class, in place of the
			// base's.
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Field lazily initialized by the .NET binding runtime.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		protected override IntPtr ThresholdClass {
			// Paired with ThresholdType so the runtime can tell this exact class from a managed
			// subclass when dispatching.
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
		/// Wraps an existing Java object; transfer decides whether the wrapper owns the reference.
		/// </summary>
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		protected SwitchCellContainerAppearance (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='SwitchCellContainerAppearance']/constructor[@name='SwitchCellContainerAppearance' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public unsafe SwitchCellContainerAppearance () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the handle is already bound, for instance because Java created the object,
			// construction stops here and no duplicate Java object is made.
			if (Handle != IntPtr.Zero) {
				return;
			}

			// GetType() makes a managed subclass create its own Java counterpart instead of this
			// class.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor after the peer is registered, so callbacks
			// during construction resolve.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Delegate for getPadding, created on first request and then reused.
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
		/// Called from Java. It borrows the this reference, reads the managed Padding, and returns
		/// a fresh local reference that Java takes over.
		/// </summary>
		static IntPtr n_GetPadding (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.SwitchCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Padding);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='SwitchCellContainerAppearance']/method[@name='getPadding' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public override unsafe global::Android.Graphics.Rect? Padding {
			// Register links this getter to Java's getPadding and its callback handler.
			[global::Android.Runtime.Register ("getPadding", "()Landroid/graphics/Rect;", "GetGetPaddingHandler")]
			get {
				const string __id = "getPadding.()Landroid/graphics/Rect;";
				// Virtual call, so a Java override of getPadding is used.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// A null Java result comes back as null; otherwise the wrapper owns the returned
				// reference.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
