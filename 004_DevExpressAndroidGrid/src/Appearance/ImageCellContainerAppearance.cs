/*
 * Exposes the Java image-cell container appearance class to .NET as a subclass of
 * PaddingCellContainerAppearance, adding only a concrete Padding. Every member goes through the
 * static _members table, which finds Java classes and methods by JNI name and signature. Reading
 * Padding from .NET calls Java's getPadding. When Java calls getPadding on a .NET subclass, the
 * handler named in the Register attribute routes it to n_GetPadding, which reads Padding on the
 * managed peer. The public constructor creates the Java object and binds its handle before it
 * returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Appearance {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='ImageCellContainerAppearance']"
	[global::Android.Runtime.Register ("com/devexpress/dxgrid/appearance/ImageCellContainerAppearance", DoNotGenerateAcw=true)]
	public class ImageCellContainerAppearance : global::DevExpress.Android.Grid.Appearance.PaddingCellContainerAppearance {
		/// <summary>
		/// Peer table for this Java class. Methods are looked up by "name.signature" strings such
		/// as the one in Padding, so those strings must match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/appearance/ImageCellContainerAppearance", typeof (ImageCellContainerAppearance));

		/// <summary>
		/// Handle to the Java class object. It is shared by every instance and is separate from the
		/// base class's class_ref.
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
			// Returns this class's table rather than the base's, so the runtime resolves members
			// against this Java type for instances of this class.
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Field lazily initialized by the .NET binding runtime.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		protected override IntPtr ThresholdClass {
			// The runtime compares an instance's type with ThresholdType to tell this exact class
			// from a managed subclass, and that choice decides how calls are dispatched.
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
		/// Wraps a Java object that already exists. transfer says whether this wrapper takes over
		/// the passed reference.
		/// </summary>
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		protected ImageCellContainerAppearance (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='ImageCellContainerAppearance']/constructor[@name='ImageCellContainerAppearance' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public unsafe ImageCellContainerAppearance () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists, for example when Java itself
			// constructed a managed subclass. In that case no second Java instance is created.
			if (Handle != IntPtr.Zero) {
				return;
			}

			// Passing GetType() lets a .NET subclass create its own Java counterpart class instead
			// of this one.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// The Java no-argument constructor runs only after SetHandle has registered the peer,
			// so any callback it makes can find this object.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Delegate built once by GetGetPaddingHandler and reused afterwards.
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
		/// Called from Java. It finds the managed peer without taking the borrowed reference, reads
		/// Padding (which may be a managed override), and returns a new local reference for Java to
		/// own.
		/// </summary>
		static IntPtr n_GetPadding (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.ImageCellContainerAppearance> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Padding);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance']/class[@name='ImageCellContainerAppearance']/method[@name='getPadding' and count(parameter)=0]"
		[global::System.Runtime.CompilerServices.CompilerGenerated]
		public override unsafe global::Android.Graphics.Rect? Padding {
			[global::Android.Runtime.Register ("getPadding", "()Landroid/graphics/Rect;", "GetGetPaddingHandler")]
			get {
				const string __id = "getPadding.()Landroid/graphics/Rect;";
				// Virtual dispatch on the Java object, so an override written in Java also runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The wrapper takes ownership of the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
