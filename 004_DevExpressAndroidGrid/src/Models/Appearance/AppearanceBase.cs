/*
 * Exposes a Java grid-cell appearance object to .NET. Each Java getter and setter pair becomes a
 * virtual C# property whose accessors call the Java method through JNI, so every value lives only
 * in the Java object and nothing is held in managed fields. Each accessor also has a lazily built
 * static delegate and an n_ callback, named in its Register attribute, so that Java calls on a
 * managed subclass reach C# overrides. Method IDs resolve through the shared _members table by
 * "name.signature" keys. Strings and Java objects need local-reference handling that plain ints,
 * floats, bools and chars do not.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Models.Appearance {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.devexpress.dxgrid.models.appearance']/class[@name='AppearanceBase']"
	[global::Android.Runtime.Register ("com/devexpress/dxgrid/models/appearance/AppearanceBase", DoNotGenerateAcw=true)]
	public partial class AppearanceBase : global::Java.Lang.Object, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::DevExpress.Android.Grid.Appearance.IGridTextAppearance, global::DevExpress.Android.Grid.Appearance.IGridCellContainerAppearance {
		/// <summary>
		/// Member table for the Java class named here. Each accessor below passes an encoded key
		/// such as "getTextColor.()I" to its InstanceMethods, which looks up the JNI method ID once
		/// and reuses it afterwards. The class name in this string and the one in the Register
		/// attribute above must match, or the lookups cannot find their methods.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/devexpress/dxgrid/models/appearance/AppearanceBase", typeof (AppearanceBase));
		/// <summary>
		/// Raw JNI handle of the Java class, for code that needs the class reference rather than a
		/// method. It is read from the same peer type as ThresholdClass, so the two always refer to
		/// the same Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Overriding this points the base Java.Lang.Object machinery at this class's member table,
		/// so lookups made on behalf of AppearanceBase use the Java class named in _members rather
		/// than a parent's table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle that the runtime treats as the boundary of the bound type. It is
		/// paired with ThresholdType below, and both come from _members so that they cannot
		/// disagree.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type registered with _members. The runtime compares an object's actual type
		/// against this to tell a plain AppearanceBase apart from a managed subclass when it
		/// chooses how to dispatch calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, for example one returned from a Java method and
		/// handed to GetObject. transfer states whether the wrapper takes over the incoming
		/// reference (TransferLocalRef or TransferGlobalRef) or only duplicates it and leaves the
		/// caller's reference alone (DoNotTransfer).
		/// </summary>
		protected AppearanceBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.devexpress.dxgrid.models.appearance']/class[@name='AppearanceBase']/constructor[@name='AppearanceBase' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe AppearanceBase () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes IntPtr.Zero, so Handle is normally still zero here. It is
			// already set only when the runtime is activating this managed peer for a Java object
			// created from the Java side, and then a second Java instance must not be made.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// JNI signature of the no-argument Java constructor. The same key is passed to both
			// the start and the finish step, so the two steps agree on which constructor is used.
			const string __id = "()V";
			try {
				// Creates the Java object for GetType(), not for AppearanceBase. A managed
				// subclass therefore gets an instance of its own Java class, whose overridden
				// methods call back into the n_ callbacks below. The null argument list matches
				// the "()V" signature.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				// Attaches the new Java object to this wrapper. TransferLocalRef makes the wrapper
				// take over the local reference returned by the start step, so that reference must
				// not also be deleted here.
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same signature. It runs after SetHandle, so any
				// constructor work deferred by StartCreateInstance happens while this wrapper is
				// already registered as the object's peer.
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached callback for Java's getAffixColor. It stays null until GetGetAffixColorHandler is
		/// first asked for it. The Register attribute on the getter names that handler, and the
		/// runtime uses it when Java methods of a managed subclass have to be wired to this code.
		/// </summary>
		static Delegate? cb_getAffixColor_GetAffixColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once and reuses it. JNINativeWrapper.CreateDelegate wraps
		/// n_GetAffixColor so that a managed exception is reported back to Java rather than
		/// unwinding across the native frame. The null check takes no lock, so two first calls at
		/// the same moment may each build a delegate; the later assignment is kept.
		/// </summary>
		static Delegate GetGetAffixColorHandler ()
		{
			if (cb_getAffixColor_GetAffixColor_I == null)
				cb_getAffixColor_GetAffixColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAffixColor);
			return cb_getAffixColor_GetAffixColor_I;
		}

		/// <summary>
		/// Java enters here when getAffixColor is called on an object whose class is a managed
		/// subclass. It finds the managed peer for native__this and reads the virtual property, so
		/// a subclass override supplies the value. DoNotTransfer is needed because native__this
		/// belongs to the calling JNI frame, and the ! only silences the nullable warning.
		/// </summary>
		static int n_GetAffixColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// If the subclass does not override AffixColor, this lands in the getter below. The
			// getter calls Java non-virtually for subclasses, so the Java base method answers
			// instead of this callback being entered again.
			return __this.AffixColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the setAffixColor callback, filled lazily by the handler below in the same
		/// unlocked way as the getter's cache.
		/// </summary>
		static Delegate? cb_setAffixColor_SetAffixColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetAffixColor_IHandler ()
		{
			if (cb_setAffixColor_SetAffixColor_I_V == null)
				cb_setAffixColor_SetAffixColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetAffixColor_I);
			return cb_setAffixColor_SetAffixColor_I_V;
		}

		/// <summary>
		/// A Java-side setAffixColor call on a managed subclass arrives here. The int crosses JNI
		/// unchanged and is assigned through the virtual property, so a subclass override of the
		/// setter sees every write made from Java.
		/// </summary>
		static void n_SetAffixColor_I (IntPtr jnienv, IntPtr native__this, int affixColor)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AffixColor = affixColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Every read and every write is a JNI round trip, and nothing is stored in C#. The int
		/// crosses as raw 32 bits, so a packed colour with the top bit set is negative here:
		/// unchecked((int)0xFFFF0000) reads back as -65536.
		/// </summary>
		public virtual unsafe int AffixColor {
			[Register ("getAffixColor", "()I", "GetGetAffixColorHandler")]
			get {
				const string __id = "getAffixColor.()I";
				try {
					// The call is virtual when this object's type is AppearanceBase itself. For a
					// managed subclass it is made non-virtually against this Java class, so an
					// override that calls base.AffixColor gets the Java result instead of
					// re-entering n_GetAffixColor and looping.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setAffixColor", "(I)V", "GetSetAffixColor_IHandler")]
			set {
				const string __id = "setAffixColor.(I)V";
				// A single jvalue slot on the stack holds the argument, with no heap allocation.
				// The pointer is valid only until the accessor returns, which is after the Java
				// call has finished with it.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getAffixIndent_GetAffixIndent_I;
#pragma warning disable 0169
		static Delegate GetGetAffixIndentHandler ()
		{
			if (cb_getAffixIndent_GetAffixIndent_I == null)
				cb_getAffixIndent_GetAffixIndent_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAffixIndent);
			return cb_getAffixIndent_GetAffixIndent_I;
		}

		/// <summary>
		/// Same bridging pattern as the colour callbacks. The indent is an int that passes straight
		/// through with no unit conversion, so managed code sees exactly the number Java returns.
		/// </summary>
		static int n_GetAffixIndent (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixIndent;
		}
#pragma warning restore 0169

		static Delegate? cb_setAffixIndent_SetAffixIndent_I_V;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the setter refers to this method by its exact name,
		/// "GetSetAffixIndent_IHandler". Renaming it without updating that string would leave Java
		/// calls to setAffixIndent on managed subclasses with no handler to find.
		/// </summary>
		static Delegate GetSetAffixIndent_IHandler ()
		{
			if (cb_setAffixIndent_SetAffixIndent_I_V == null)
				cb_setAffixIndent_SetAffixIndent_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetAffixIndent_I);
			return cb_setAffixIndent_SetAffixIndent_I_V;
		}

		static void n_SetAffixIndent_I (IntPtr jnienv, IntPtr native__this, int affixIndent)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AffixIndent = affixIndent;
		}
#pragma warning restore 0169

		/// <summary>
		/// Both accessors find their methods through the __id strings. The part after the dot must
		/// be the exact JNI signature: "(I)V" takes an int and returns nothing, and a mismatch
		/// means no method is found.
		/// </summary>
		public virtual unsafe int AffixIndent {
			[Register ("getAffixIndent", "()I", "GetGetAffixIndentHandler")]
			get {
				const string __id = "getAffixIndent.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setAffixIndent", "(I)V", "GetSetAffixIndent_IHandler")]
			set {
				const string __id = "setAffixIndent.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// value is packed as a Java int. Negative indents are not rejected here and reach
				// setAffixIndent unchanged.
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getAffixIsStrikethrough_GetAffixIsStrikethrough_Z;
#pragma warning disable 0169
		static Delegate GetGetAffixIsStrikethroughHandler ()
		{
			if (cb_getAffixIsStrikethrough_GetAffixIsStrikethrough_Z == null)
				cb_getAffixIsStrikethrough_GetAffixIsStrikethrough_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetAffixIsStrikethrough);
			return cb_getAffixIsStrikethrough_GetAffixIsStrikethrough_Z;
		}

		/// <summary>
		/// The C# bool returned here is marshalled into a JNI jboolean, so Java receives 1 for true
		/// and 0 for false.
		/// </summary>
		static bool n_GetAffixIsStrikethrough (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixIsStrikethrough;
		}
#pragma warning restore 0169

		static Delegate? cb_setAffixIsStrikethrough_SetAffixIsStrikethrough_Z_V;
#pragma warning disable 0169
		static Delegate GetSetAffixIsStrikethrough_ZHandler ()
		{
			if (cb_setAffixIsStrikethrough_SetAffixIsStrikethrough_Z_V == null)
				cb_setAffixIsStrikethrough_SetAffixIsStrikethrough_Z_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetAffixIsStrikethrough_Z);
			return cb_setAffixIsStrikethrough_SetAffixIsStrikethrough_Z_V;
		}

		/// <summary>
		/// The jboolean from Java arrives already converted to a C# bool. Any non-zero byte counts
		/// as true.
		/// </summary>
		static void n_SetAffixIsStrikethrough_Z (IntPtr jnienv, IntPtr native__this, bool affixIsStrikethrough)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AffixIsStrikethrough = affixIsStrikethrough;
		}
#pragma warning restore 0169

		/// <summary>
		/// InvokeVirtualBooleanMethod turns Java's boolean result into bool. The setter packs value
		/// into a jvalue exactly as the int setters do, only in the boolean slot.
		/// </summary>
		public virtual unsafe bool AffixIsStrikethrough {
			[Register ("getAffixIsStrikethrough", "()Z", "GetGetAffixIsStrikethroughHandler")]
			get {
				const string __id = "getAffixIsStrikethrough.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setAffixIsStrikethrough", "(Z)V", "GetSetAffixIsStrikethrough_ZHandler")]
			set {
				const string __id = "setAffixIsStrikethrough.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getAffixIsUnderlined_GetAffixIsUnderlined_Z;
#pragma warning disable 0169
		static Delegate GetGetAffixIsUnderlinedHandler ()
		{
			if (cb_getAffixIsUnderlined_GetAffixIsUnderlined_Z == null)
				cb_getAffixIsUnderlined_GetAffixIsUnderlined_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetAffixIsUnderlined);
			return cb_getAffixIsUnderlined_GetAffixIsUnderlined_Z;
		}

		/// <summary>
		/// Reads through the virtual property, so a subclass can compute the underline flag instead
		/// of keeping it in Java.
		/// </summary>
		static bool n_GetAffixIsUnderlined (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixIsUnderlined;
		}
#pragma warning restore 0169

		static Delegate? cb_setAffixIsUnderlined_SetAffixIsUnderlined_Z_V;
#pragma warning disable 0169
		static Delegate GetSetAffixIsUnderlined_ZHandler ()
		{
			if (cb_setAffixIsUnderlined_SetAffixIsUnderlined_Z_V == null)
				cb_setAffixIsUnderlined_SetAffixIsUnderlined_Z_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetAffixIsUnderlined_Z);
			return cb_setAffixIsUnderlined_SetAffixIsUnderlined_Z_V;
		}

		static void n_SetAffixIsUnderlined_Z (IntPtr jnienv, IntPtr native__this, bool affixIsUnderlined)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AffixIsUnderlined = affixIsUnderlined;
		}
#pragma warning restore 0169

		/// <summary>
		/// This flag and AffixIsStrikethrough are separate Java calls. Setting both takes two JNI
		/// round trips, and another thread can observe the state between them.
		/// </summary>
		public virtual unsafe bool AffixIsUnderlined {
			[Register ("getAffixIsUnderlined", "()Z", "GetGetAffixIsUnderlinedHandler")]
			get {
				const string __id = "getAffixIsUnderlined.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setAffixIsUnderlined", "(Z)V", "GetSetAffixIsUnderlined_ZHandler")]
			set {
				const string __id = "setAffixIsUnderlined.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getAffixTextSize_GetAffixTextSize_F;
#pragma warning disable 0169
		static Delegate GetGetAffixTextSizeHandler ()
		{
			if (cb_getAffixTextSize_GetAffixTextSize_F == null)
				cb_getAffixTextSize_GetAffixTextSize_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetAffixTextSize);
			return cb_getAffixTextSize_GetAffixTextSize_F;
		}

		/// <summary>
		/// Java float and C# float are both 32-bit IEEE values, so the size passes through without
		/// rounding: 14.5f comes back as exactly 14.5f.
		/// </summary>
		static float n_GetAffixTextSize (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixTextSize;
		}
#pragma warning restore 0169

		static Delegate? cb_setAffixTextSize_SetAffixTextSize_F_V;
#pragma warning disable 0169
		static Delegate GetSetAffixTextSize_FHandler ()
		{
			if (cb_setAffixTextSize_SetAffixTextSize_F_V == null)
				cb_setAffixTextSize_SetAffixTextSize_F_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetAffixTextSize_F);
			return cb_setAffixTextSize_SetAffixTextSize_F_V;
		}

		/// <summary>
		/// NaN, infinities and negative sizes from Java are passed to the property as they are,
		/// because nothing in this path checks the value.
		/// </summary>
		static void n_SetAffixTextSize_F (IntPtr jnienv, IntPtr native__this, float affixTextSize)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AffixTextSize = affixTextSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// InvokeVirtualSingleMethod is the float form of the virtual call. Like the int setters,
		/// the setter forwards any float to setAffixTextSize without checking it.
		/// </summary>
		public virtual unsafe float AffixTextSize {
			[Register ("getAffixTextSize", "()F", "GetGetAffixTextSizeHandler")]
			get {
				const string __id = "getAffixTextSize.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setAffixTextSize", "(F)V", "GetSetAffixTextSize_FHandler")]
			set {
				const string __id = "setAffixTextSize.(F)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getAffixTypeface_GetAffixTypeface_Landroid_graphics_Typeface_;
#pragma warning disable 0169
		static Delegate GetGetAffixTypefaceHandler ()
		{
			if (cb_getAffixTypeface_GetAffixTypeface_Landroid_graphics_Typeface_ == null)
				cb_getAffixTypeface_GetAffixTypeface_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAffixTypeface);
			return cb_getAffixTypeface_GetAffixTypeface_Landroid_graphics_Typeface_;
		}

		/// <summary>
		/// Returning an object to Java needs a reference that Java can own. ToLocalJniHandle
		/// creates a new local reference to the peer's Java object, and the JNI frame releases it
		/// once the callback returns.
		/// </summary>
		static IntPtr n_GetAffixTypeface (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.AffixTypeface);
		}
#pragma warning restore 0169

		static Delegate? cb_setAffixTypeface_SetAffixTypeface_Landroid_graphics_Typeface__V;
#pragma warning disable 0169
		static Delegate GetSetAffixTypeface_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setAffixTypeface_SetAffixTypeface_Landroid_graphics_Typeface__V == null)
				cb_setAffixTypeface_SetAffixTypeface_Landroid_graphics_Typeface__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAffixTypeface_Landroid_graphics_Typeface_);
			return cb_setAffixTypeface_SetAffixTypeface_Landroid_graphics_Typeface__V;
		}

		/// <summary>
		/// native_affixTypeface is lent by the Java caller, so it is wrapped with DoNotTransfer and
		/// the caller's reference is left untouched. The result is typed nullable, so a null
		/// argument from Java reaches the property as null.
		/// </summary>
		static void n_SetAffixTypeface_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_affixTypeface)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Graphics.Typeface? affixTypeface = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_affixTypeface, JniHandleOwnership.DoNotTransfer);
			__this.AffixTypeface = affixTypeface;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter wraps the returned reference with TransferLocalRef, which hands the local
		/// reference over to the wrapper machinery so repeated reads do not leak it. The setter
		/// passes the handle of the existing wrapper.
		/// </summary>
		public virtual unsafe global::Android.Graphics.Typeface? AffixTypeface {
			[Register ("getAffixTypeface", "()Landroid/graphics/Typeface;", "GetGetAffixTypefaceHandler")]
			get {
				const string __id = "getAffixTypeface.()Landroid/graphics/Typeface;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[Register ("setAffixTypeface", "(Landroid/graphics/Typeface;)V", "GetSetAffixTypeface_Landroid_graphics_Typeface_Handler")]
			set {
				const string __id = "setAffixTypeface.(Landroid/graphics/Typeface;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null value is sent as a Java null (IntPtr.Zero). Otherwise the existing
				// wrapper's handle is passed as it is, so no new reference is created and none has
				// to be deleted afterwards.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed Typeface reachable until the Java call returns. Without
					// this, the GC could finalize the wrapper after its Handle was read and
					// release the Java reference while setAffixTypeface is still using it.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_getBackgroundColor_GetBackgroundColor_I;
#pragma warning disable 0169
		static Delegate GetGetBackgroundColorHandler ()
		{
			if (cb_getBackgroundColor_GetBackgroundColor_I == null)
				cb_getBackgroundColor_GetBackgroundColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBackgroundColor);
			return cb_getBackgroundColor_GetBackgroundColor_I;
		}

		/// <summary>
		/// Reads BackgroundColor through the property. If a subclass overrides it, Java's
		/// getBackgroundColor on that object returns the override's int rather than the value
		/// stored in Java.
		/// </summary>
		static int n_GetBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.BackgroundColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setBackgroundColor_SetBackgroundColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetBackgroundColor_IHandler ()
		{
			if (cb_setBackgroundColor_SetBackgroundColor_I_V == null)
				cb_setBackgroundColor_SetBackgroundColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetBackgroundColor_I);
			return cb_setBackgroundColor_SetBackgroundColor_I_V;
		}

		static void n_SetBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int backgroundColor)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.BackgroundColor = backgroundColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// The value is a plain int with no range check. Any 32-bit pattern, including 0, is sent
		/// to setBackgroundColor unchanged.
		/// </summary>
		public virtual unsafe int BackgroundColor {
			[Register ("getBackgroundColor", "()I", "GetGetBackgroundColorHandler")]
			get {
				const string __id = "getBackgroundColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setBackgroundColor", "(I)V", "GetSetBackgroundColor_IHandler")]
			set {
				const string __id = "setBackgroundColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getBorderColor_GetBorderColor_I;
#pragma warning disable 0169
		static Delegate GetGetBorderColorHandler ()
		{
			if (cb_getBorderColor_GetBorderColor_I == null)
				cb_getBorderColor_GetBorderColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBorderColor);
			return cb_getBorderColor_GetBorderColor_I;
		}

		/// <summary>
		/// Callback for getBorderColor. Like every n_ getter here, it reads the value through the
		/// virtual property, so a C# override decides what Java sees.
		/// </summary>
		static int n_GetBorderColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.BorderColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setBorderColor_SetBorderColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetBorderColor_IHandler ()
		{
			if (cb_setBorderColor_SetBorderColor_I_V == null)
				cb_setBorderColor_SetBorderColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetBorderColor_I);
			return cb_setBorderColor_SetBorderColor_I_V;
		}

		static void n_SetBorderColor_I (IntPtr jnienv, IntPtr native__this, int borderColor)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.BorderColor = borderColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// This int is separate from BackgroundColor. Each getter makes its own Java call, and
		/// reading one never touches the other.
		/// </summary>
		public virtual unsafe int BorderColor {
			[Register ("getBorderColor", "()I", "GetGetBorderColorHandler")]
			get {
				const string __id = "getBorderColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setBorderColor", "(I)V", "GetSetBorderColor_IHandler")]
			set {
				const string __id = "setBorderColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getBottomBorderColor_GetBottomBorderColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Found by name from the Register attribute ("GetGetBottomBorderColorHandler"). The method
		/// name and that string have to be changed together.
		/// </summary>
		static Delegate GetGetBottomBorderColorHandler ()
		{
			if (cb_getBottomBorderColor_GetBottomBorderColor_I == null)
				cb_getBottomBorderColor_GetBottomBorderColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBottomBorderColor);
			return cb_getBottomBorderColor_GetBottomBorderColor_I;
		}

		static int n_GetBottomBorderColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.BottomBorderColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setBottomBorderColor_SetBottomBorderColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetBottomBorderColor_IHandler ()
		{
			if (cb_setBottomBorderColor_SetBottomBorderColor_I_V == null)
				cb_setBottomBorderColor_SetBottomBorderColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetBottomBorderColor_I);
			return cb_setBottomBorderColor_SetBottomBorderColor_I_V;
		}

		static void n_SetBottomBorderColor_I (IntPtr jnienv, IntPtr native__this, int bottomBorderColor)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.BottomBorderColor = bottomBorderColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Independent of BorderColor in managed code. Setting one issues only its own Java call
		/// and does not update the other.
		/// </summary>
		public virtual unsafe int BottomBorderColor {
			[Register ("getBottomBorderColor", "()I", "GetGetBottomBorderColorHandler")]
			get {
				const string __id = "getBottomBorderColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setBottomBorderColor", "(I)V", "GetSetBottomBorderColor_IHandler")]
			set {
				const string __id = "setBottomBorderColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getCheckBoxColor_GetCheckBoxColor_I;
#pragma warning disable 0169
		static Delegate GetGetCheckBoxColorHandler ()
		{
			if (cb_getCheckBoxColor_GetCheckBoxColor_I == null)
				cb_getCheckBoxColor_GetCheckBoxColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetCheckBoxColor);
			return cb_getCheckBoxColor_GetCheckBoxColor_I;
		}

		static int n_GetCheckBoxColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.CheckBoxColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setCheckBoxColor_SetCheckBoxColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetCheckBoxColor_IHandler ()
		{
			if (cb_setCheckBoxColor_SetCheckBoxColor_I_V == null)
				cb_setCheckBoxColor_SetCheckBoxColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetCheckBoxColor_I);
			return cb_setCheckBoxColor_SetCheckBoxColor_I_V;
		}

		/// <summary>
		/// The parameter is named color rather than checkBoxColor. That has no effect, because JNI
		/// matches arguments by position and type only.
		/// </summary>
		static void n_SetCheckBoxColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.CheckBoxColor = color;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each access is its own JNI call on the Java object. Code that needs a consistent
		/// snapshot of several colours has to read them one by one and accept that they may change
		/// between reads.
		/// </summary>
		public virtual unsafe int CheckBoxColor {
			[Register ("getCheckBoxColor", "()I", "GetGetCheckBoxColorHandler")]
			get {
				const string __id = "getCheckBoxColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setCheckBoxColor", "(I)V", "GetSetCheckBoxColor_IHandler")]
			set {
				const string __id = "setCheckBoxColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getCheckedCheckBoxColor_GetCheckedCheckBoxColor_I;
#pragma warning disable 0169
		static Delegate GetGetCheckedCheckBoxColorHandler ()
		{
			if (cb_getCheckedCheckBoxColor_GetCheckedCheckBoxColor_I == null)
				cb_getCheckedCheckBoxColor_GetCheckedCheckBoxColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetCheckedCheckBoxColor);
			return cb_getCheckedCheckBoxColor_GetCheckedCheckBoxColor_I;
		}

		static int n_GetCheckedCheckBoxColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.CheckedCheckBoxColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setCheckedCheckBoxColor_SetCheckedCheckBoxColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetCheckedCheckBoxColor_IHandler ()
		{
			if (cb_setCheckedCheckBoxColor_SetCheckedCheckBoxColor_I_V == null)
				cb_setCheckedCheckBoxColor_SetCheckedCheckBoxColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetCheckedCheckBoxColor_I);
			return cb_setCheckedCheckBoxColor_SetCheckedCheckBoxColor_I_V;
		}

		/// <summary>
		/// Writes from Java go through the virtual property here, so a managed subclass can react
		/// to or adjust a checked-state colour set on the Java side.
		/// </summary>
		static void n_SetCheckedCheckBoxColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.CheckedCheckBoxColor = color;
		}
#pragma warning restore 0169

		/// <summary>
		/// Separate from CheckBoxColor. The two share no state in C#, and each get or set reaches
		/// Java on its own.
		/// </summary>
		public virtual unsafe int CheckedCheckBoxColor {
			[Register ("getCheckedCheckBoxColor", "()I", "GetGetCheckedCheckBoxColorHandler")]
			get {
				const string __id = "getCheckedCheckBoxColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setCheckedCheckBoxColor", "(I)V", "GetSetCheckedCheckBoxColor_IHandler")]
			set {
				const string __id = "setCheckedCheckBoxColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getErrorMinBottomOffset_GetErrorMinBottomOffset_I;
#pragma warning disable 0169
		static Delegate GetGetErrorMinBottomOffsetHandler ()
		{
			if (cb_getErrorMinBottomOffset_GetErrorMinBottomOffset_I == null)
				cb_getErrorMinBottomOffset_GetErrorMinBottomOffset_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetErrorMinBottomOffset);
			return cb_getErrorMinBottomOffset_GetErrorMinBottomOffset_I;
		}

		static int n_GetErrorMinBottomOffset (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ErrorMinBottomOffset;
		}
#pragma warning restore 0169

		static Delegate? cb_setErrorMinBottomOffset_SetErrorMinBottomOffset_I_V;
#pragma warning disable 0169
		static Delegate GetSetErrorMinBottomOffset_IHandler ()
		{
			if (cb_setErrorMinBottomOffset_SetErrorMinBottomOffset_I_V == null)
				cb_setErrorMinBottomOffset_SetErrorMinBottomOffset_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetErrorMinBottomOffset_I);
			return cb_setErrorMinBottomOffset_SetErrorMinBottomOffset_I_V;
		}

		/// <summary>
		/// The Java int offset is assigned without clamping, so zero or negative offsets reach the
		/// property unchanged.
		/// </summary>
		static void n_SetErrorMinBottomOffset_I (IntPtr jnienv, IntPtr native__this, int offset)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ErrorMinBottomOffset = offset;
		}
#pragma warning restore 0169

		/// <summary>
		/// A plain int offset with no unit conversion or bounds check. Whatever integer is set is
		/// exactly what setErrorMinBottomOffset receives.
		/// </summary>
		public virtual unsafe int ErrorMinBottomOffset {
			[Register ("getErrorMinBottomOffset", "()I", "GetGetErrorMinBottomOffsetHandler")]
			get {
				const string __id = "getErrorMinBottomOffset.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setErrorMinBottomOffset", "(I)V", "GetSetErrorMinBottomOffset_IHandler")]
			set {
				const string __id = "setErrorMinBottomOffset.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getErrorTextColor_GetErrorTextColor_I;
#pragma warning disable 0169
		static Delegate GetGetErrorTextColorHandler ()
		{
			if (cb_getErrorTextColor_GetErrorTextColor_I == null)
				cb_getErrorTextColor_GetErrorTextColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetErrorTextColor);
			return cb_getErrorTextColor_GetErrorTextColor_I;
		}

		static int n_GetErrorTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ErrorTextColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setErrorTextColor_SetErrorTextColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetErrorTextColor_IHandler ()
		{
			if (cb_setErrorTextColor_SetErrorTextColor_I_V == null)
				cb_setErrorTextColor_SetErrorTextColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetErrorTextColor_I);
			return cb_setErrorTextColor_SetErrorTextColor_I_V;
		}

		/// <summary>
		/// Forwards a Java write of the error text colour to the virtual property. As with the
		/// other colours, the int keeps its exact bit pattern.
		/// </summary>
		static void n_SetErrorTextColor_I (IntPtr jnienv, IntPtr native__this, int textColor)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ErrorTextColor = textColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same int colour pattern as TextColor, but a different Java method, so setting one leaves
		/// the other as Java holds it.
		/// </summary>
		public virtual unsafe int ErrorTextColor {
			[Register ("getErrorTextColor", "()I", "GetGetErrorTextColorHandler")]
			get {
				const string __id = "getErrorTextColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setErrorTextColor", "(I)V", "GetSetErrorTextColor_IHandler")]
			set {
				const string __id = "setErrorTextColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getErrorTextSize_GetErrorTextSize_F;
#pragma warning disable 0169
		static Delegate GetGetErrorTextSizeHandler ()
		{
			if (cb_getErrorTextSize_GetErrorTextSize_F == null)
				cb_getErrorTextSize_GetErrorTextSize_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetErrorTextSize);
			return cb_getErrorTextSize_GetErrorTextSize_F;
		}

		static float n_GetErrorTextSize (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ErrorTextSize;
		}
#pragma warning restore 0169

		static Delegate? cb_setErrorTextSize_SetErrorTextSize_F_V;
#pragma warning disable 0169
		static Delegate GetSetErrorTextSize_FHandler ()
		{
			if (cb_setErrorTextSize_SetErrorTextSize_F_V == null)
				cb_setErrorTextSize_SetErrorTextSize_F_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetErrorTextSize_F);
			return cb_setErrorTextSize_SetErrorTextSize_F_V;
		}

		/// <summary>
		/// The 32-bit float passes through unchanged. 0f and negative values are not filtered
		/// before they reach the property.
		/// </summary>
		static void n_SetErrorTextSize_F (IntPtr jnienv, IntPtr native__this, float textSize)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ErrorTextSize = textSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Float size for error text, kept apart from TextSize and AffixTextSize. Each has its own
		/// getter and setter keys in _members.
		/// </summary>
		public virtual unsafe float ErrorTextSize {
			[Register ("getErrorTextSize", "()F", "GetGetErrorTextSizeHandler")]
			get {
				const string __id = "getErrorTextSize.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setErrorTextSize", "(F)V", "GetSetErrorTextSize_FHandler")]
			set {
				const string __id = "setErrorTextSize.(F)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getErrorTopOffset_GetErrorTopOffset_I;
#pragma warning disable 0169
		static Delegate GetGetErrorTopOffsetHandler ()
		{
			if (cb_getErrorTopOffset_GetErrorTopOffset_I == null)
				cb_getErrorTopOffset_GetErrorTopOffset_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetErrorTopOffset);
			return cb_getErrorTopOffset_GetErrorTopOffset_I;
		}

		static int n_GetErrorTopOffset (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ErrorTopOffset;
		}
#pragma warning restore 0169

		static Delegate? cb_setErrorTopOffset_SetErrorTopOffset_I_V;
#pragma warning disable 0169
		static Delegate GetSetErrorTopOffset_IHandler ()
		{
			if (cb_setErrorTopOffset_SetErrorTopOffset_I_V == null)
				cb_setErrorTopOffset_SetErrorTopOffset_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetErrorTopOffset_I);
			return cb_setErrorTopOffset_SetErrorTopOffset_I_V;
		}

		/// <summary>
		/// Assigns the Java-supplied offset through the property without any check, like
		/// ErrorMinBottomOffset.
		/// </summary>
		static void n_SetErrorTopOffset_I (IntPtr jnienv, IntPtr native__this, int offset)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ErrorTopOffset = offset;
		}
#pragma warning restore 0169

		/// <summary>
		/// Another unvalidated int. A value that works for ErrorMinBottomOffset needs no particular
		/// relation to this one as far as managed code is concerned.
		/// </summary>
		public virtual unsafe int ErrorTopOffset {
			[Register ("getErrorTopOffset", "()I", "GetGetErrorTopOffsetHandler")]
			get {
				const string __id = "getErrorTopOffset.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setErrorTopOffset", "(I)V", "GetSetErrorTopOffset_IHandler")]
			set {
				const string __id = "setErrorTopOffset.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getErrorTypeface_GetErrorTypeface_Landroid_graphics_Typeface_;
#pragma warning disable 0169
		static Delegate GetGetErrorTypefaceHandler ()
		{
			if (cb_getErrorTypeface_GetErrorTypeface_Landroid_graphics_Typeface_ == null)
				cb_getErrorTypeface_GetErrorTypeface_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetErrorTypeface);
			return cb_getErrorTypeface_GetErrorTypeface_Landroid_graphics_Typeface_;
		}

		static IntPtr n_GetErrorTypeface (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.ErrorTypeface);
		}
#pragma warning restore 0169

		static Delegate? cb_setErrorTypeface_SetErrorTypeface_Landroid_graphics_Typeface__V;
#pragma warning disable 0169
		static Delegate GetSetErrorTypeface_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setErrorTypeface_SetErrorTypeface_Landroid_graphics_Typeface__V == null)
				cb_setErrorTypeface_SetErrorTypeface_Landroid_graphics_Typeface__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetErrorTypeface_Landroid_graphics_Typeface_);
			return cb_setErrorTypeface_SetErrorTypeface_Landroid_graphics_Typeface__V;
		}

		/// <summary>
		/// The typeface reference is borrowed from the Java caller, so DoNotTransfer leaves its
		/// ownership there. The managed wrapper obtained is only used for this assignment.
		/// </summary>
		static void n_SetErrorTypeface_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_typeface)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Graphics.Typeface? typeface = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_typeface, JniHandleOwnership.DoNotTransfer);
			__this.ErrorTypeface = typeface;
		}
#pragma warning restore 0169

		/// <summary>
		/// Object property with the same reference handling as AffixTypeface: TransferLocalRef on
		/// read, and on write the handle of the existing wrapper (or Java null) followed by
		/// KeepAlive.
		/// </summary>
		public virtual unsafe global::Android.Graphics.Typeface? ErrorTypeface {
			[Register ("getErrorTypeface", "()Landroid/graphics/Typeface;", "GetGetErrorTypefaceHandler")]
			get {
				const string __id = "getErrorTypeface.()Landroid/graphics/Typeface;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[Register ("setErrorTypeface", "(Landroid/graphics/Typeface;)V", "GetSetErrorTypeface_Landroid_graphics_Typeface_Handler")]
			set {
				const string __id = "setErrorTypeface.(Landroid/graphics/Typeface;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes Java null when value is null. Otherwise the wrapper's own handle is
				// passed, with no extra reference created.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Holds the Typeface wrapper alive for the whole of setErrorTypeface, so its
					// Java reference cannot be released mid-call by finalization.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I;
#pragma warning disable 0169
		static Delegate GetGetFixedColumnSeparatorWidthHandler ()
		{
			if (cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I == null)
				cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFixedColumnSeparatorWidth);
			return cb_getFixedColumnSeparatorWidth_GetFixedColumnSeparatorWidth_I;
		}

		/// <summary>
		/// Only a getter callback exists for this value, so a managed subclass can override the
		/// read but there is nothing on the managed side to forward writes to.
		/// </summary>
		static int n_GetFixedColumnSeparatorWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FixedColumnSeparatorWidth;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only from managed code: the property has a get accessor only, so C# callers can
		/// read the width but cannot assign it through this class.
		/// </summary>
		public virtual unsafe int FixedColumnSeparatorWidth {
			[Register ("getFixedColumnSeparatorWidth", "()I", "GetGetFixedColumnSeparatorWidthHandler")]
			get {
				const string __id = "getFixedColumnSeparatorWidth.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_getHorizontalLineThickness_GetHorizontalLineThickness_I;
#pragma warning disable 0169
		static Delegate GetGetHorizontalLineThicknessHandler ()
		{
			if (cb_getHorizontalLineThickness_GetHorizontalLineThickness_I == null)
				cb_getHorizontalLineThickness_GetHorizontalLineThickness_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHorizontalLineThickness);
			return cb_getHorizontalLineThickness_GetHorizontalLineThickness_I;
		}

		static int n_GetHorizontalLineThickness (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HorizontalLineThickness;
		}
#pragma warning restore 0169

		static Delegate? cb_setHorizontalLineThickness_SetHorizontalLineThickness_I_V;
#pragma warning disable 0169
		static Delegate GetSetHorizontalLineThickness_IHandler ()
		{
			if (cb_setHorizontalLineThickness_SetHorizontalLineThickness_I_V == null)
				cb_setHorizontalLineThickness_SetHorizontalLineThickness_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetHorizontalLineThickness_I);
			return cb_setHorizontalLineThickness_SetHorizontalLineThickness_I_V;
		}

		/// <summary>
		/// Java writes to the line thickness pass through the virtual property, so an override can
		/// intercept them.
		/// </summary>
		static void n_SetHorizontalLineThickness_I (IntPtr jnienv, IntPtr native__this, int horizontalLineThickness)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.HorizontalLineThickness = horizontalLineThickness;
		}
#pragma warning restore 0169

		/// <summary>
		/// Unvalidated int thickness. Zero and negative values are passed to
		/// setHorizontalLineThickness exactly as given.
		/// </summary>
		public virtual unsafe int HorizontalLineThickness {
			[Register ("getHorizontalLineThickness", "()I", "GetGetHorizontalLineThicknessHandler")]
			get {
				const string __id = "getHorizontalLineThickness.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setHorizontalLineThickness", "(I)V", "GetSetHorizontalLineThickness_IHandler")]
			set {
				const string __id = "setHorizontalLineThickness.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getMask_GetMask_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetMaskHandler ()
		{
			if (cb_getMask_GetMask_Ljava_lang_String_ == null)
				cb_getMask_GetMask_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMask);
			return cb_getMask_GetMask_Ljava_lang_String_;
		}

		/// <summary>
		/// JNIEnv.NewString copies the managed string into a new Java string as a local reference.
		/// That reference becomes the callback's return value and is released by the JNI frame when
		/// control returns to Java.
		/// </summary>
		static IntPtr n_GetMask (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Mask);
		}
#pragma warning restore 0169

		static Delegate? cb_setMask_SetMask_Ljava_lang_String__V;
#pragma warning disable 0169
		static Delegate GetSetMask_Ljava_lang_String_Handler ()
		{
			if (cb_setMask_SetMask_Ljava_lang_String__V == null)
				cb_setMask_SetMask_Ljava_lang_String__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMask_Ljava_lang_String_);
			return cb_setMask_SetMask_Ljava_lang_String__V;
		}

		static void n_SetMask_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mask)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetString with DoNotTransfer copies the Java characters into a new .NET string and
			// leaves the caller's reference alone, because that reference belongs to the Java
			// caller's frame.
			string? mask = JNIEnv.GetString (native_mask, JniHandleOwnership.DoNotTransfer);
			__this.Mask = mask;
		}
#pragma warning restore 0169

		/// <summary>
		/// Strings are copied in each direction. Changing the returned .NET string cannot affect
		/// the Java side, and each read makes a fresh copy.
		/// </summary>
		public virtual unsafe string? Mask {
			[Register ("getMask", "()Ljava/lang/String;", "GetGetMaskHandler")]
			get {
				const string __id = "getMask.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef makes GetString release the local reference from getMask
					// after copying its characters, so repeated reads do not fill the JNI local
					// reference table.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[Register ("setMask", "(Ljava/lang/String;)V", "GetSetMask_Ljava_lang_String_Handler")]
			set {
				const string __id = "setMask.(Ljava/lang/String;)V";
				// Creates a temporary Java copy of value as a local reference that exists only for
				// this call. It is passed by handle in the argument slot below.
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Deletes the temporary Java string even when the call throws. Otherwise each
					// set on a thread that does not return to Java would add a local reference
					// until the table overflows.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_getMaskPlaceholderChar_GetMaskPlaceholderChar_C;
#pragma warning disable 0169
		static Delegate GetGetMaskPlaceholderCharHandler ()
		{
			if (cb_getMaskPlaceholderChar_GetMaskPlaceholderChar_C == null)
				cb_getMaskPlaceholderChar_GetMaskPlaceholderChar_C = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_C) n_GetMaskPlaceholderChar);
			return cb_getMaskPlaceholderChar_GetMaskPlaceholderChar_C;
		}

		/// <summary>
		/// C# char and Java char are both 16-bit UTF-16 code units, so the placeholder crosses
		/// unchanged. '_' is sent as 0x005F, and a character that needs a surrogate pair cannot fit
		/// in this one value.
		/// </summary>
		static char n_GetMaskPlaceholderChar (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MaskPlaceholderChar;
		}
#pragma warning restore 0169

		static Delegate? cb_setMaskPlaceholderChar_SetMaskPlaceholderChar_C_V;
#pragma warning disable 0169
		static Delegate GetSetMaskPlaceholderChar_CHandler ()
		{
			if (cb_setMaskPlaceholderChar_SetMaskPlaceholderChar_C_V == null)
				cb_setMaskPlaceholderChar_SetMaskPlaceholderChar_C_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPC_V) n_SetMaskPlaceholderChar_C);
			return cb_setMaskPlaceholderChar_SetMaskPlaceholderChar_C_V;
		}

		static void n_SetMaskPlaceholderChar_C (IntPtr jnienv, IntPtr native__this, char maskPlaceholderChar)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.MaskPlaceholderChar = maskPlaceholderChar;
		}
#pragma warning restore 0169

		/// <summary>
		/// InvokeVirtualCharMethod returns the Java char as a C# char. The setter packs it into the
		/// char slot of the jvalue with no conversion.
		/// </summary>
		public virtual unsafe char MaskPlaceholderChar {
			[Register ("getMaskPlaceholderChar", "()C", "GetGetMaskPlaceholderCharHandler")]
			get {
				const string __id = "getMaskPlaceholderChar.()C";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualCharMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setMaskPlaceholderChar", "(C)V", "GetSetMaskPlaceholderChar_CHandler")]
			set {
				const string __id = "setMaskPlaceholderChar.(C)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getPadding_GetPadding_Landroid_graphics_Rect_;
#pragma warning disable 0169
		static Delegate GetGetPaddingHandler ()
		{
			if (cb_getPadding_GetPadding_Landroid_graphics_Rect_ == null)
				cb_getPadding_GetPadding_Landroid_graphics_Rect_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPadding);
			return cb_getPadding_GetPadding_Landroid_graphics_Rect_;
		}

		/// <summary>
		/// Hands Java a new local reference to the Rect's Java object. The Java caller therefore
		/// gets the same underlying object the managed property returned, not a copy made here.
		/// </summary>
		static IntPtr n_GetPadding (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Padding);
		}
#pragma warning restore 0169

		static Delegate? cb_setPadding_SetPadding_Landroid_graphics_Rect__V;
#pragma warning disable 0169
		static Delegate GetSetPadding_Landroid_graphics_Rect_Handler ()
		{
			if (cb_setPadding_SetPadding_Landroid_graphics_Rect__V == null)
				cb_setPadding_SetPadding_Landroid_graphics_Rect__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPadding_Landroid_graphics_Rect_);
			return cb_setPadding_SetPadding_Landroid_graphics_Rect__V;
		}

		static void n_SetPadding_Landroid_graphics_Rect_ (IntPtr jnienv, IntPtr native__this, IntPtr native_padding)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the caller's Rect reference without taking ownership. The managed property
			// then refers to that same Java object.
			global::Android.Graphics.Rect? padding = global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (native_padding, JniHandleOwnership.DoNotTransfer);
			__this.Padding = padding;
		}
#pragma warning restore 0169

		/// <summary>
		/// Rect is a mutable Java object passed by reference across JNI. setPadding receives the
		/// very object behind value, so changing that Rect afterwards changes the object Java was
		/// given.
		/// </summary>
		public virtual unsafe global::Android.Graphics.Rect? Padding {
			[Register ("getPadding", "()Landroid/graphics/Rect;", "GetGetPaddingHandler")]
			get {
				const string __id = "getPadding.()Landroid/graphics/Rect;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[Register ("setPadding", "(Landroid/graphics/Rect;)V", "GetSetPadding_Landroid_graphics_Rect_Handler")]
			set {
				const string __id = "setPadding.(Landroid/graphics/Rect;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Rect becomes a Java null. A non-null one passes its existing handle,
				// which is why no DeleteLocalRef is needed here, unlike the string setters.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the Rect wrapper reachable until setPadding returns, for the same
					// reason as in the typeface setters.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_getPrefixText_GetPrefixText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetPrefixTextHandler ()
		{
			if (cb_getPrefixText_GetPrefixText_Ljava_lang_String_ == null)
				cb_getPrefixText_GetPrefixText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrefixText);
			return cb_getPrefixText_GetPrefixText_Ljava_lang_String_;
		}

		static IntPtr n_GetPrefixText (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed prefix is turned into a new Java string local reference for the return
			// value, exactly as in n_GetMask.
			return JNIEnv.NewString (__this.PrefixText);
		}
#pragma warning restore 0169

		static Delegate? cb_setPrefixText_SetPrefixText_Ljava_lang_String__V;
#pragma warning disable 0169
		static Delegate GetSetPrefixText_Ljava_lang_String_Handler ()
		{
			if (cb_setPrefixText_SetPrefixText_Ljava_lang_String__V == null)
				cb_setPrefixText_SetPrefixText_Ljava_lang_String__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPrefixText_Ljava_lang_String_);
			return cb_setPrefixText_SetPrefixText_Ljava_lang_String__V;
		}

		static void n_SetPrefixText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_prefixText)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java prefix into a .NET string. The result is typed nullable, so a null
			// from Java can reach the property as null.
			string? prefixText = JNIEnv.GetString (native_prefixText, JniHandleOwnership.DoNotTransfer);
			__this.PrefixText = prefixText;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same copy-in and copy-out string handling as Mask. Each get and each set allocates a new
		/// string on the receiving side.
		/// </summary>
		public virtual unsafe string? PrefixText {
			[Register ("getPrefixText", "()Ljava/lang/String;", "GetGetPrefixTextHandler")]
			get {
				const string __id = "getPrefixText.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[Register ("setPrefixText", "(Ljava/lang/String;)V", "GetSetPrefixText_Ljava_lang_String_Handler")]
			set {
				const string __id = "setPrefixText.(Ljava/lang/String;)V";
				// Temporary Java copy of the prefix. It is released in the finally block below
				// whether or not setPrefixText succeeds.
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Releases the temporary prefix string. Leaving it out would let local
					// references pile up on threads that call this setter repeatedly.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_getSelectionColor_GetSelectionColor_I;
#pragma warning disable 0169
		static Delegate GetGetSelectionColorHandler ()
		{
			if (cb_getSelectionColor_GetSelectionColor_I == null)
				cb_getSelectionColor_GetSelectionColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSelectionColor);
			return cb_getSelectionColor_GetSelectionColor_I;
		}

		/// <summary>
		/// Java reads of the selection colour on a managed subclass come through here and use the
		/// C# property, so an override can supply the value.
		/// </summary>
		static int n_GetSelectionColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SelectionColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setSelectionColor_SetSelectionColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetSelectionColor_IHandler ()
		{
			if (cb_setSelectionColor_SetSelectionColor_I_V == null)
				cb_setSelectionColor_SetSelectionColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetSelectionColor_I);
			return cb_setSelectionColor_SetSelectionColor_I_V;
		}

		static void n_SetSelectionColor_I (IntPtr jnienv, IntPtr native__this, int selectionColor)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SelectionColor = selectionColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Plain int colour with no check. For example, 0x330000FF is a positive int (855638271)
		/// and passes through as that number.
		/// </summary>
		public virtual unsafe int SelectionColor {
			[Register ("getSelectionColor", "()I", "GetGetSelectionColorHandler")]
			get {
				const string __id = "getSelectionColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setSelectionColor", "(I)V", "GetSetSelectionColor_IHandler")]
			set {
				const string __id = "setSelectionColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getSelectionTextColor_GetSelectionTextColor_I;
#pragma warning disable 0169
		static Delegate GetGetSelectionTextColorHandler ()
		{
			if (cb_getSelectionTextColor_GetSelectionTextColor_I == null)
				cb_getSelectionTextColor_GetSelectionTextColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSelectionTextColor);
			return cb_getSelectionTextColor_GetSelectionTextColor_I;
		}

		static int n_GetSelectionTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SelectionTextColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setSelectionTextColor_SetSelectionTextColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetSelectionTextColor_IHandler ()
		{
			if (cb_setSelectionTextColor_SetSelectionTextColor_I_V == null)
				cb_setSelectionTextColor_SetSelectionTextColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetSelectionTextColor_I);
			return cb_setSelectionTextColor_SetSelectionTextColor_I_V;
		}

		/// <summary>
		/// The incoming int keeps its exact bit pattern when it is assigned through the property,
		/// like the other colour setters.
		/// </summary>
		static void n_SetSelectionTextColor_I (IntPtr jnienv, IntPtr native__this, int selectionTextColor)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SelectionTextColor = selectionTextColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Kept apart from SelectionColor. Each has its own Java getter and setter, and setting one
		/// does not change the other here.
		/// </summary>
		public virtual unsafe int SelectionTextColor {
			[Register ("getSelectionTextColor", "()I", "GetGetSelectionTextColorHandler")]
			get {
				const string __id = "getSelectionTextColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setSelectionTextColor", "(I)V", "GetSetSelectionTextColor_IHandler")]
			set {
				const string __id = "setSelectionTextColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getSuffixText_GetSuffixText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetSuffixTextHandler ()
		{
			if (cb_getSuffixText_GetSuffixText_Ljava_lang_String_ == null)
				cb_getSuffixText_GetSuffixText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSuffixText);
			return cb_getSuffixText_GetSuffixText_Ljava_lang_String_;
		}

		static IntPtr n_GetSuffixText (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Turns the managed suffix into a new Java string local reference for the return
			// value. Java owns it once the callback returns.
			return JNIEnv.NewString (__this.SuffixText);
		}
#pragma warning restore 0169

		static Delegate? cb_setSuffixText_SetSuffixText_Ljava_lang_String__V;
#pragma warning disable 0169
		static Delegate GetSetSuffixText_Ljava_lang_String_Handler ()
		{
			if (cb_setSuffixText_SetSuffixText_Ljava_lang_String__V == null)
				cb_setSuffixText_SetSuffixText_Ljava_lang_String__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSuffixText_Ljava_lang_String_);
			return cb_setSuffixText_SetSuffixText_Ljava_lang_String__V;
		}

		static void n_SetSuffixText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_suffixText)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer leaves the caller's Java string reference in place while its
			// characters are copied.
			string? suffixText = JNIEnv.GetString (native_suffixText, JniHandleOwnership.DoNotTransfer);
			__this.SuffixText = suffixText;
		}
#pragma warning restore 0169

		/// <summary>
		/// String property handled like PrefixText: the getter copies and releases the returned
		/// reference, and the setter creates a temporary Java string and deletes it.
		/// </summary>
		public virtual unsafe string? SuffixText {
			[Register ("getSuffixText", "()Ljava/lang/String;", "GetGetSuffixTextHandler")]
			get {
				const string __id = "getSuffixText.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[Register ("setSuffixText", "(Ljava/lang/String;)V", "GetSetSuffixText_Ljava_lang_String_Handler")]
			set {
				const string __id = "setSuffixText.(Ljava/lang/String;)V";
				// The temporary Java copy of the suffix lives only for the setSuffixText call.
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Frees the temporary suffix string in every case, including when the Java
					// call raises an exception.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_getTextColor_GetTextColor_I;
#pragma warning disable 0169
		static Delegate GetGetTextColorHandler ()
		{
			if (cb_getTextColor_GetTextColor_I == null)
				cb_getTextColor_GetTextColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTextColor);
			return cb_getTextColor_GetTextColor_I;
		}

		/// <summary>
		/// Callback for getTextColor. It reads through the virtual property, so an override in a
		/// managed subclass decides what Java receives.
		/// </summary>
		static int n_GetTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TextColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setTextColor_SetTextColor_I_V;
#pragma warning disable 0169
		static Delegate GetSetTextColor_IHandler ()
		{
			if (cb_setTextColor_SetTextColor_I_V == null)
				cb_setTextColor_SetTextColor_I_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetTextColor_I);
			return cb_setTextColor_SetTextColor_I_V;
		}

		static void n_SetTextColor_I (IntPtr jnienv, IntPtr native__this, int textColor)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TextColor = textColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// The int colour is sent and returned with its bit pattern intact. Opaque white,
		/// 0xFFFFFFFF, reads back as -1.
		/// </summary>
		public virtual unsafe int TextColor {
			[Register ("getTextColor", "()I", "GetGetTextColorHandler")]
			get {
				const string __id = "getTextColor.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setTextColor", "(I)V", "GetSetTextColor_IHandler")]
			set {
				const string __id = "setTextColor.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getTextIsStrikethrough_GetTextIsStrikethrough_Z;
#pragma warning disable 0169
		static Delegate GetGetTextIsStrikethroughHandler ()
		{
			if (cb_getTextIsStrikethrough_GetTextIsStrikethrough_Z == null)
				cb_getTextIsStrikethrough_GetTextIsStrikethrough_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetTextIsStrikethrough);
			return cb_getTextIsStrikethrough_GetTextIsStrikethrough_Z;
		}

		static bool n_GetTextIsStrikethrough (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TextIsStrikethrough;
		}
#pragma warning restore 0169

		static Delegate? cb_setTextIsStrikethrough_SetTextIsStrikethrough_Z_V;
#pragma warning disable 0169
		static Delegate GetSetTextIsStrikethrough_ZHandler ()
		{
			if (cb_setTextIsStrikethrough_SetTextIsStrikethrough_Z_V == null)
				cb_setTextIsStrikethrough_SetTextIsStrikethrough_Z_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetTextIsStrikethrough_Z);
			return cb_setTextIsStrikethrough_SetTextIsStrikethrough_Z_V;
		}

		/// <summary>
		/// The Java boolean arrives as a C# bool and is assigned through the property, so an
		/// override of TextIsStrikethrough sees writes made from Java.
		/// </summary>
		static void n_SetTextIsStrikethrough_Z (IntPtr jnienv, IntPtr native__this, bool textIsStrikethrough)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TextIsStrikethrough = textIsStrikethrough;
		}
#pragma warning restore 0169

		/// <summary>
		/// Separate from AffixIsStrikethrough. The two flags are different Java methods with their
		/// own __id keys.
		/// </summary>
		public virtual unsafe bool TextIsStrikethrough {
			[Register ("getTextIsStrikethrough", "()Z", "GetGetTextIsStrikethroughHandler")]
			get {
				const string __id = "getTextIsStrikethrough.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setTextIsStrikethrough", "(Z)V", "GetSetTextIsStrikethrough_ZHandler")]
			set {
				const string __id = "setTextIsStrikethrough.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getTextIsUnderlined_GetTextIsUnderlined_Z;
#pragma warning disable 0169
		static Delegate GetGetTextIsUnderlinedHandler ()
		{
			if (cb_getTextIsUnderlined_GetTextIsUnderlined_Z == null)
				cb_getTextIsUnderlined_GetTextIsUnderlined_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetTextIsUnderlined);
			return cb_getTextIsUnderlined_GetTextIsUnderlined_Z;
		}

		static bool n_GetTextIsUnderlined (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TextIsUnderlined;
		}
#pragma warning restore 0169

		static Delegate? cb_setTextIsUnderlined_SetTextIsUnderlined_Z_V;
#pragma warning disable 0169
		static Delegate GetSetTextIsUnderlined_ZHandler ()
		{
			if (cb_setTextIsUnderlined_SetTextIsUnderlined_Z_V == null)
				cb_setTextIsUnderlined_SetTextIsUnderlined_Z_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetTextIsUnderlined_Z);
			return cb_setTextIsUnderlined_SetTextIsUnderlined_Z_V;
		}

		/// <summary>
		/// Forwards Java's underline flag to the virtual property, like the other boolean
		/// callbacks.
		/// </summary>
		static void n_SetTextIsUnderlined_Z (IntPtr jnienv, IntPtr native__this, bool textIsUnderlined)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TextIsUnderlined = textIsUnderlined;
		}
#pragma warning restore 0169

		/// <summary>
		/// Separate from AffixIsUnderlined and TextIsStrikethrough. Each flag is read and written
		/// by its own Java call.
		/// </summary>
		public virtual unsafe bool TextIsUnderlined {
			[Register ("getTextIsUnderlined", "()Z", "GetGetTextIsUnderlinedHandler")]
			get {
				const string __id = "getTextIsUnderlined.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setTextIsUnderlined", "(Z)V", "GetSetTextIsUnderlined_ZHandler")]
			set {
				const string __id = "setTextIsUnderlined.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getTextSize_GetTextSize_F;
#pragma warning disable 0169
		static Delegate GetGetTextSizeHandler ()
		{
			if (cb_getTextSize_GetTextSize_F == null)
				cb_getTextSize_GetTextSize_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetTextSize);
			return cb_getTextSize_GetTextSize_F;
		}

		static float n_GetTextSize (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TextSize;
		}
#pragma warning restore 0169

		static Delegate? cb_setTextSize_SetTextSize_F_V;
#pragma warning disable 0169
		static Delegate GetSetTextSize_FHandler ()
		{
			if (cb_setTextSize_SetTextSize_F_V == null)
				cb_setTextSize_SetTextSize_F_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetTextSize_F);
			return cb_setTextSize_SetTextSize_F_V;
		}

		/// <summary>
		/// The float from Java is assigned without any check, so 0f or negative sizes reach the
		/// property unchanged.
		/// </summary>
		static void n_SetTextSize_F (IntPtr jnienv, IntPtr native__this, float textSize)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TextSize = textSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// 32-bit float size sent exactly as given. 12.25f is stored and read back as 12.25f,
		/// because no rounding happens in managed code.
		/// </summary>
		public virtual unsafe float TextSize {
			[Register ("getTextSize", "()F", "GetGetTextSizeHandler")]
			get {
				const string __id = "getTextSize.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[Register ("setTextSize", "(F)V", "GetSetTextSize_FHandler")]
			set {
				const string __id = "setTextSize.(F)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getTypeface_GetTypeface_Landroid_graphics_Typeface_;
#pragma warning disable 0169
		static Delegate GetGetTypefaceHandler ()
		{
			if (cb_getTypeface_GetTypeface_Landroid_graphics_Typeface_ == null)
				cb_getTypeface_GetTypeface_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTypeface);
			return cb_getTypeface_GetTypeface_Landroid_graphics_Typeface_;
		}

		static IntPtr n_GetTypeface (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Creates a new local reference to the property's Typeface object for Java to receive
			// as the return value.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Typeface);
		}
#pragma warning restore 0169

		static Delegate? cb_setTypeface_SetTypeface_Landroid_graphics_Typeface__V;
#pragma warning disable 0169
		static Delegate GetSetTypeface_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setTypeface_SetTypeface_Landroid_graphics_Typeface__V == null)
				cb_setTypeface_SetTypeface_Landroid_graphics_Typeface__V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTypeface_Landroid_graphics_Typeface_);
			return cb_setTypeface_SetTypeface_Landroid_graphics_Typeface__V;
		}

		static void n_SetTypeface_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_typeface)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The caller's Typeface reference is wrapped without taking ownership before it is
			// handed to the property.
			global::Android.Graphics.Typeface? typeface = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_typeface, JniHandleOwnership.DoNotTransfer);
			__this.Typeface = typeface;
		}
#pragma warning restore 0169

		/// <summary>
		/// Object property with the same reference rules as AffixTypeface and ErrorTypeface:
		/// TransferLocalRef on read, and an existing handle or Java null on write.
		/// </summary>
		public virtual unsafe global::Android.Graphics.Typeface? Typeface {
			[Register ("getTypeface", "()Landroid/graphics/Typeface;", "GetGetTypefaceHandler")]
			get {
				const string __id = "getTypeface.()Landroid/graphics/Typeface;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[Register ("setTypeface", "(Landroid/graphics/Typeface;)V", "GetSetTypeface_Landroid_graphics_Typeface_Handler")]
			set {
				const string __id = "setTypeface.(Landroid/graphics/Typeface;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Java null for a null value, otherwise the wrapper's existing handle. No
				// reference is created that would need deleting.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the Typeface wrapper from being finalized while setTypeface is still
					// running in Java.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_getVerticalLineThickness_GetVerticalLineThickness_I;
#pragma warning disable 0169
		static Delegate GetGetVerticalLineThicknessHandler ()
		{
			if (cb_getVerticalLineThickness_GetVerticalLineThickness_I == null)
				cb_getVerticalLineThickness_GetVerticalLineThickness_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetVerticalLineThickness);
			return cb_getVerticalLineThickness_GetVerticalLineThickness_I;
		}

		/// <summary>
		/// Only a getter callback exists for this value, so Java reads on a managed subclass can be
		/// overridden but writes have no managed path.
		/// </summary>
		static int n_GetVerticalLineThickness (IntPtr jnienv, IntPtr native__this)
		{
			global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Models.Appearance.AppearanceBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.VerticalLineThickness;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only from managed code, like FixedColumnSeparatorWidth: the getter is the only
		/// accessor bound, so C# callers can read the thickness but cannot assign it through this
		/// class.
		/// </summary>
		public virtual unsafe int VerticalLineThickness {
			[Register ("getVerticalLineThickness", "()I", "GetGetVerticalLineThicknessHandler")]
			get {
				const string __id = "getVerticalLineThickness.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}
	}
}
