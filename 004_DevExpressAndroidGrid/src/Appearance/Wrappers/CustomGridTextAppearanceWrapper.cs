/*
 * Exposes a Java grid text appearance wrapper to .NET; each instance is built from an
 * IGridTextAppearance and an AppearanceBase and reads text, affix, mask and selection styling back
 * from Java. The class is sealed and every property has an empty connector in its Register
 * attribute, so Java never calls into managed code for these getters. Each getter invokes the Java
 * method through the shared _members table and converts the JNI result into a .NET value.
 * Construction follows the same start, set-handle and finish order as the cell container wrapper,
 * and every getter relies on the handle set there.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Appearance.Wrappers {
	/// <summary>
	/// Binds to the existing Java class named here; no callable wrapper is produced for it, and
	/// being sealed it can have no managed subclass needing one.
	/// </summary>
	[global::Android.Runtime.Register("com/devexpress/dxgrid/appearance/wrappers/CustomGridTextAppearanceWrapper", DoNotGenerateAcw=true)]
	public sealed class CustomGridTextAppearanceWrapper : global::Java.Lang.Object, global::DevExpress.Android.Grid.Appearance.IGridTextAppearance {
		/// <summary>
		/// Per-class cache of the Java class reference and of the method IDs keyed by the
		/// "name.signature" strings used in each getter.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/appearance/wrappers/CustomGridTextAppearanceWrapper", typeof (CustomGridTextAppearanceWrapper));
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
		/// Wraps an existing Java object. Being internal on a sealed class, only this assembly can
		/// attach a wrapper to a raw handle.
		/// </summary>
		internal CustomGridTextAppearanceWrapper (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// The JNI signature must match the Java constructor and is repeated verbatim in both
		/// create calls.
		/// </summary>
		[Register (".ctor", "(Lcom/devexpress/dxgrid/appearance/GridTextAppearance;Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;)V", "")]
		public unsafe CustomGridTextAppearanceWrapper (global::DevExpress.Android.Grid.Appearance.IGridTextAppearance gridTextAppearance, global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase customAppearanceBase) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, so a second one must not
			// be created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null argument is sent as a null reference. A non-null argument must be a
				// Java.Lang.Object, or the cast throws InvalidCastException.
				__args [0] = new JniArgumentValue (gridTextAppearance == null ? IntPtr.Zero : ((global::Java.Lang.Object) gridTextAppearance).Handle);
				__args [1] = new JniArgumentValue ((customAppearanceBase == null) ? IntPtr.Zero : ((global::Java.Lang.Object) customAppearanceBase).Handle);
				// Allocates the Java object; the constructor does not run until
				// FinishCreateInstance.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/devexpress/dxgrid/appearance/GridTextAppearance;Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;)V", GetType (), __args);
				// Takes ownership of the new local reference before the Java constructor runs, so
				// this peer is bound first.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same arguments passed to the allocation.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/devexpress/dxgrid/appearance/GridTextAppearance;Lcom/devexpress/dxgrid/models/appearance/AppearanceBase;)V", this, __args);
			} finally {
				// Keeps both arguments alive until the Java call returns, so their references stay
				// valid while __args holds their raw handles.
				global::System.GC.KeepAlive (gridTextAppearance);
				global::System.GC.KeepAlive (customAppearanceBase);
			}
		}

		/// <summary>
		/// The empty third Register argument gives Java no managed handler to call back.
		/// InvokeAbstractInt32Method makes a plain virtual JNI call, which needs no base-call
		/// handling because no managed subclass can exist.
		/// </summary>
		public unsafe int AffixColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getAffixColor' and count(parameter)=0]"
			[Register ("getAffixColor", "()I", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getAffixColor.()I", this, null);
			}
		}

		public unsafe int AffixIndent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getAffixIndent' and count(parameter)=0]"
			[Register ("getAffixIndent", "()I", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getAffixIndent.()I", this, null);
			}
		}

		/// <summary>
		/// A Java boolean maps directly to a C# bool.
		/// </summary>
		public unsafe bool AffixIsStrikethrough {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getAffixIsStrikethrough' and count(parameter)=0]"
			[Register ("getAffixIsStrikethrough", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getAffixIsStrikethrough.()Z", this, null);
			}
		}

		public unsafe bool AffixIsUnderlined {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getAffixIsUnderlined' and count(parameter)=0]"
			[Register ("getAffixIsUnderlined", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getAffixIsUnderlined.()Z", this, null);
			}
		}

		/// <summary>
		/// A Java float comes back as a C# float with no scaling applied here.
		/// </summary>
		public unsafe float AffixTextSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getAffixTextSize' and count(parameter)=0]"
			[Register ("getAffixTextSize", "()F", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractSingleMethod ("getAffixTextSize.()F", this, null);
			}
		}

		/// <summary>
		/// Reads the affix typeface, in the same way that Typeface reads the main one.
		/// </summary>
		public unsafe global::Android.Graphics.Typeface AffixTypeface {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getAffixTypeface' and count(parameter)=0]"
			[Register ("getAffixTypeface", "()Landroid/graphics/Typeface;", "")]
			get {
				// GetObject returns a managed wrapper for the Java Typeface and takes ownership of
				// the local reference; the '!' does not check for null.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getAffixTypeface.()Landroid/graphics/Typeface;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// The property type admits null, and the '!' does not turn a null Java result into an
		/// error.
		/// </summary>
		public unsafe string? Mask {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getMask' and count(parameter)=0]"
			[Register ("getMask", "()Ljava/lang/String;", "")]
			get {
				// GetString copies the Java string into a .NET string. Because of
				// TransferLocalRef, the local reference is released after the copy.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getMask.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		public unsafe char MaskPlaceholderChar {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getMaskPlaceholderChar' and count(parameter)=0]"
			[Register ("getMaskPlaceholderChar", "()C", "")]
			get {
				// A Java char and a C# char are both 16-bit UTF-16 units, so the value passes
				// through unconverted.
				return _members.InstanceMethods.InvokeAbstractCharMethod ("getMaskPlaceholderChar.()C", this, null);
			}
		}

		public unsafe string? PrefixText {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getPrefixText' and count(parameter)=0]"
			[Register ("getPrefixText", "()Ljava/lang/String;", "")]
			get {
				// Uses the same string conversion and local-reference release as Mask.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getPrefixText.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		public unsafe int SelectionTextColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getSelectionTextColor' and count(parameter)=0]"
			[Register ("getSelectionTextColor", "()I", "")]
			get {
				// Int from Java, returned unchanged, as with TextColor.
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getSelectionTextColor.()I", this, null);
			}
		}

		public unsafe string? SuffixText {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getSuffixText' and count(parameter)=0]"
			[Register ("getSuffixText", "()Ljava/lang/String;", "")]
			get {
				// Uses the same string handling as PrefixText; the result can be null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getSuffixText.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		public unsafe int TextColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getTextColor' and count(parameter)=0]"
			[Register ("getTextColor", "()I", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getTextColor.()I", this, null);
			}
		}

		/// <summary>
		/// Java boolean read through a plain virtual call, like the affix flags.
		/// </summary>
		public unsafe bool TextIsStrikethrough {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getTextIsStrikethrough' and count(parameter)=0]"
			[Register ("getTextIsStrikethrough", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getTextIsStrikethrough.()Z", this, null);
			}
		}

		public unsafe bool TextIsUnderlined {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getTextIsUnderlined' and count(parameter)=0]"
			[Register ("getTextIsUnderlined", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("getTextIsUnderlined.()Z", this, null);
			}
		}

		/// <summary>
		/// Float from Java, read the same way as AffixTextSize.
		/// </summary>
		public unsafe float TextSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getTextSize' and count(parameter)=0]"
			[Register ("getTextSize", "()F", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractSingleMethod ("getTextSize.()F", this, null);
			}
		}

		public unsafe global::Android.Graphics.Typeface Typeface {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.dxgrid.appearance.wrappers']/class[@name='CustomGridTextAppearanceWrapper']/method[@name='getTypeface' and count(parameter)=0]"
			[Register ("getTypeface", "()Landroid/graphics/Typeface;", "")]
			get {
				// Wraps the returned Java Typeface and takes ownership of its local reference; the
				// '!' only silences the nullable warning.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getTypeface.()Landroid/graphics/Typeface;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
	}
}
