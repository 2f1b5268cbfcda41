#pragma warning disable 1591

using System;

namespace DevExpress.Android.Grid.Appearance
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']"
	[global::Android.Runtime.Register ("com/devexpress/mivafen/appearance/GridTextAppearance", DoNotGenerateAcw=true)]
	internal class IGridTextAppearanceInvoker : global::Java.Lang.Object, global::DevExpress.Android.Grid.Appearance.IGridTextAppearance {
		/// <summary>
		/// Static table shared by all instances. It ties the Java interface name to this managed
		/// type, and every getter resolves its Java method through it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members_com_devexpress_mivafen_appearance_GridTextAppearance = new global::Android.Runtime.XAPeerMembers ("com/devexpress/mivafen/appearance/GridTextAppearance", typeof (IGridTextAppearanceInvoker));
		/// <summary>
		/// Gives the base class the same shared table, so base-level JNI calls resolve against the
		/// text appearance interface.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_appearance_GridTextAppearance; }
		}

		/// <summary>
		/// Interface class handle taken from the shared table's peer type.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_appearance_GridTextAppearance.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the interface's class handle to the base class, from the same table as
		/// JniPeerMembers, so the two cannot disagree.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_appearance_GridTextAppearance.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type recorded in the shared table, returned to the base class alongside
		/// ThresholdClass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_appearance_GridTextAppearance.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; the ownership value controls whether the incoming JNI
		/// reference becomes this wrapper's to release.
		/// </summary>
		public IGridTextAppearanceInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getAffixColor' and count(parameter)=0]"
		static Delegate? cb_getAffixColor_GetAffixColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the int-returning callback delegate once, keeps it in the static field, and
		/// returns that same instance on every later request.
		/// </summary>
		static Delegate GetGetAffixColorHandler ()
		{
			if (cb_getAffixColor_GetAffixColor_I == null)
				cb_getAffixColor_GetAffixColor_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAffixColor);
			return cb_getAffixColor_GetAffixColor_I;
		}

		/// <summary>
		/// Called with the JNI environment and the Java this-handle. The handle is resolved to its
		/// managed implementation without taking ownership, and AffixColor is returned unchanged as
		/// an int.
		/// </summary>
		static int n_GetAffixColor (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards to the Java getter on every access; the int is handed back as received, with no
		/// color conversion.
		/// </summary>
		public unsafe int AffixColor {
			get {
				const string __id = "getAffixColor.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getAffixIndent' and count(parameter)=0]"
		static Delegate? cb_getAffixIndent_GetAffixIndent_I;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy-cache pattern as the color handler; the delegate wraps n_GetAffixIndent.
		/// </summary>
		static Delegate GetGetAffixIndentHandler ()
		{
			if (cb_getAffixIndent_GetAffixIndent_I == null)
				cb_getAffixIndent_GetAffixIndent_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAffixIndent);
			return cb_getAffixIndent_GetAffixIndent_I;
		}

		static int n_GetAffixIndent (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixIndent;
		}
#pragma warning restore 0169

		/// <summary>
		/// Indent is a raw int from Java; no unit or range is applied on the managed side.
		/// </summary>
		public unsafe int AffixIndent {
			get {
				const string __id = "getAffixIndent.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getAffixIsStrikethrough' and count(parameter)=0]"
		static Delegate? cb_getAffixIsStrikethrough_GetAffixIsStrikethrough_Z;
#pragma warning disable 0169
		/// <summary>
		/// PP_Z is the marshal signature for a callback returning a Java boolean, matching the Z
		/// descriptor.
		/// </summary>
		static Delegate GetGetAffixIsStrikethroughHandler ()
		{
			if (cb_getAffixIsStrikethrough_GetAffixIsStrikethrough_Z == null)
				cb_getAffixIsStrikethrough_GetAffixIsStrikethrough_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetAffixIsStrikethrough);
			return cb_getAffixIsStrikethrough_GetAffixIsStrikethrough_Z;
		}

		/// <summary>
		/// Reads the managed flag and hands it back to Java, which receives it as a jboolean.
		/// </summary>
		static bool n_GetAffixIsStrikethrough (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixIsStrikethrough;
		}
#pragma warning restore 0169

		/// <summary>
		/// Uses the Boolean invoke because the descriptor ends in Z; a Java true or false arrives
		/// as a C# bool.
		/// </summary>
		public unsafe bool AffixIsStrikethrough {
			get {
				const string __id = "getAffixIsStrikethrough.()Z";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getAffixIsUnderlined' and count(parameter)=0]"
		static Delegate? cb_getAffixIsUnderlined_GetAffixIsUnderlined_Z;
#pragma warning disable 0169
		static Delegate GetGetAffixIsUnderlinedHandler ()
		{
			if (cb_getAffixIsUnderlined_GetAffixIsUnderlined_Z == null)
				cb_getAffixIsUnderlined_GetAffixIsUnderlined_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetAffixIsUnderlined);
			return cb_getAffixIsUnderlined_GetAffixIsUnderlined_Z;
		}

		static bool n_GetAffixIsUnderlined (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixIsUnderlined;
		}
#pragma warning restore 0169

		/// <summary>
		/// Underline flag for the affix, read through its own Z-returning getter, separately from
		/// the strikethrough flag.
		/// </summary>
		public unsafe bool AffixIsUnderlined {
			get {
				const string __id = "getAffixIsUnderlined.()Z";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getAffixTextSize' and count(parameter)=0]"
		static Delegate? cb_getAffixTextSize_GetAffixTextSize_F;
#pragma warning disable 0169
		/// <summary>
		/// PP_F selects the float-returning callback shape for getAffixTextSize.
		/// </summary>
		static Delegate GetGetAffixTextSizeHandler ()
		{
			if (cb_getAffixTextSize_GetAffixTextSize_F == null)
				cb_getAffixTextSize_GetAffixTextSize_F = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetAffixTextSize);
			return cb_getAffixTextSize_GetAffixTextSize_F;
		}

		/// <summary>
		/// Returns the managed size to Java as a 32-bit float, the same width as a Java float.
		/// </summary>
		static float n_GetAffixTextSize (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.AffixTextSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// The Single invoke matches the F descriptor; the size comes back as a float exactly as
		/// Java reports it.
		/// </summary>
		public unsafe float AffixTextSize {
			get {
				const string __id = "getAffixTextSize.()F";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getAffixTypeface' and count(parameter)=0]"
		static Delegate? cb_getAffixTypeface_GetAffixTypeface_Landroid_graphics_Typeface_;
#pragma warning disable 0169
		static Delegate GetGetAffixTypefaceHandler ()
		{
			if (cb_getAffixTypeface_GetAffixTypeface_Landroid_graphics_Typeface_ == null)
				cb_getAffixTypeface_GetAffixTypeface_Landroid_graphics_Typeface_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAffixTypeface);
			return cb_getAffixTypeface_GetAffixTypeface_Landroid_graphics_Typeface_;
		}

		/// <summary>
		/// Converts the managed Typeface back to a JNI local reference for the Java caller.
		/// </summary>
		static IntPtr n_GetAffixTypeface (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.AffixTypeface);
		}
#pragma warning restore 0169

		/// <summary>
		/// Object-valued getter: the result is a Typeface wrapper, nullable so that a null from
		/// Java can come through.
		/// </summary>
		public unsafe global::Android.Graphics.Typeface? AffixTypeface {
			get {
				const string __id = "getAffixTypeface.()Landroid/graphics/Typeface;";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// With TransferLocalRef, the local reference produced by the call passes to the
				// Typeface wrapper instead of staying with this method.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getMask' and count(parameter)=0]"
		static Delegate? cb_getMask_GetMask_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetMaskHandler ()
		{
			if (cb_getMask_GetMask_Ljava_lang_String_ == null)
				cb_getMask_GetMask_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMask);
			return cb_getMask_GetMask_Ljava_lang_String_;
		}

		/// <summary>
		/// String-returning callback: NewString builds a Java string from the managed Mask, and its
		/// handle is what Java receives.
		/// </summary>
		static IntPtr n_GetMask (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.Mask);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the mask text from Java; the value is nullable, and no parsing or validation
		/// happens here.
		/// </summary>
		public unsafe string? Mask {
			get {
				const string __id = "getMask.()Ljava/lang/String;";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetString copies the Java string into a managed string, and TransferLocalRef
				// lets it release the local reference afterwards.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getMaskPlaceholderChar' and count(parameter)=0]"
		static Delegate? cb_getMaskPlaceholderChar_GetMaskPlaceholderChar_C;
#pragma warning disable 0169
		static Delegate GetGetMaskPlaceholderCharHandler ()
		{
			if (cb_getMaskPlaceholderChar_GetMaskPlaceholderChar_C == null)
				cb_getMaskPlaceholderChar_GetMaskPlaceholderChar_C = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_C) n_GetMaskPlaceholderChar);
			return cb_getMaskPlaceholderChar_GetMaskPlaceholderChar_C;
		}

		/// <summary>
		/// Returns the managed placeholder as a Java char; both are 16-bit UTF-16 code units, so no
		/// narrowing occurs.
		/// </summary>
		static char n_GetMaskPlaceholderChar (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.MaskPlaceholderChar;
		}
#pragma warning restore 0169

		/// <summary>
		/// Uses the Char invoke because the descriptor ends in C.
		/// </summary>
		public unsafe global::System.Char MaskPlaceholderChar {
			get {
				const string __id = "getMaskPlaceholderChar.()C";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractCharMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getPrefixText' and count(parameter)=0]"
		static Delegate? cb_getPrefixText_GetPrefixText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetPrefixTextHandler ()
		{
			if (cb_getPrefixText_GetPrefixText_Ljava_lang_String_ == null)
				cb_getPrefixText_GetPrefixText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrefixText);
			return cb_getPrefixText_GetPrefixText_Ljava_lang_String_;
		}

		/// <summary>
		/// Same NewString conversion as n_GetMask, applied to PrefixText.
		/// </summary>
		static IntPtr n_GetPrefixText (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.PrefixText);
		}
#pragma warning restore 0169

		/// <summary>
		/// Prefix string is fetched from Java on every read, never cached.
		/// </summary>
		public unsafe string? PrefixText {
			get {
				const string __id = "getPrefixText.()Ljava/lang/String;";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Converts the returned Java string and releases its local reference, like the
				// Mask getter.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getSelectionTextColor' and count(parameter)=0]"
		static Delegate? cb_getSelectionTextColor_GetSelectionTextColor_I;
#pragma warning disable 0169
		static Delegate GetGetSelectionTextColorHandler ()
		{
			if (cb_getSelectionTextColor_GetSelectionTextColor_I == null)
				cb_getSelectionTextColor_GetSelectionTextColor_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSelectionTextColor);
			return cb_getSelectionTextColor_GetSelectionTextColor_I;
		}

		static int n_GetSelectionTextColor (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SelectionTextColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Text color used in the selected state, forwarded as a raw int from
		/// getSelectionTextColor.
		/// </summary>
		public unsafe int SelectionTextColor {
			get {
				const string __id = "getSelectionTextColor.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getSuffixText' and count(parameter)=0]"
		static Delegate? cb_getSuffixText_GetSuffixText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetSuffixTextHandler ()
		{
			if (cb_getSuffixText_GetSuffixText_Ljava_lang_String_ == null)
				cb_getSuffixText_GetSuffixText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSuffixText);
			return cb_getSuffixText_GetSuffixText_Ljava_lang_String_;
		}

		/// <summary>
		/// Builds a Java string from the managed SuffixText for the Java caller.
		/// </summary>
		static IntPtr n_GetSuffixText (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.SuffixText);
		}
#pragma warning restore 0169

		/// <summary>
		/// Suffix counterpart of PrefixText, with the same nullable string result and conversion.
		/// </summary>
		public unsafe string? SuffixText {
			get {
				const string __id = "getSuffixText.()Ljava/lang/String;";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getTextColor' and count(parameter)=0]"
		static Delegate? cb_getTextColor_GetTextColor_I;
#pragma warning disable 0169
		static Delegate GetGetTextColorHandler ()
		{
			if (cb_getTextColor_GetTextColor_I == null)
				cb_getTextColor_GetTextColor_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTextColor);
			return cb_getTextColor_GetTextColor_I;
		}

		static int n_GetTextColor (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.TextColor;
		}
#pragma warning restore 0169

		public unsafe int TextColor {
			get {
				const string __id = "getTextColor.()I";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getTextIsStrikethrough' and count(parameter)=0]"
		static Delegate? cb_getTextIsStrikethrough_GetTextIsStrikethrough_Z;
#pragma warning disable 0169
		static Delegate GetGetTextIsStrikethroughHandler ()
		{
			if (cb_getTextIsStrikethrough_GetTextIsStrikethrough_Z == null)
				cb_getTextIsStrikethrough_GetTextIsStrikethrough_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetTextIsStrikethrough);
			return cb_getTextIsStrikethrough_GetTextIsStrikethrough_Z;
		}

		static bool n_GetTextIsStrikethrough (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.TextIsStrikethrough;
		}
#pragma warning restore 0169

		/// <summary>
		/// Strikethrough flag for the main text; separate from AffixIsStrikethrough, each with its
		/// own Java getter.
		/// </summary>
		public unsafe bool TextIsStrikethrough {
			get {
				const string __id = "getTextIsStrikethrough.()Z";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getTextIsUnderlined' and count(parameter)=0]"
		static Delegate? cb_getTextIsUnderlined_GetTextIsUnderlined_Z;
#pragma warning disable 0169
		static Delegate GetGetTextIsUnderlinedHandler ()
		{
			if (cb_getTextIsUnderlined_GetTextIsUnderlined_Z == null)
				cb_getTextIsUnderlined_GetTextIsUnderlined_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetTextIsUnderlined);
			return cb_getTextIsUnderlined_GetTextIsUnderlined_Z;
		}

		static bool n_GetTextIsUnderlined (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.TextIsUnderlined;
		}
#pragma warning restore 0169

		/// <summary>
		/// Underline flag for the main text, returned through the Boolean invoke.
		/// </summary>
		public unsafe bool TextIsUnderlined {
			get {
				const string __id = "getTextIsUnderlined.()Z";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getTextSize' and count(parameter)=0]"
		static Delegate? cb_getTextSize_GetTextSize_F;
#pragma warning disable 0169
		static Delegate GetGetTextSizeHandler ()
		{
			if (cb_getTextSize_GetTextSize_F == null)
				cb_getTextSize_GetTextSize_F = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetTextSize);
			return cb_getTextSize_GetTextSize_F;
		}

		static float n_GetTextSize (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.TextSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Main text size as a float, separate from AffixTextSize.
		/// </summary>
		public unsafe float TextSize {
			get {
				const string __id = "getTextSize.()F";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.devexpress.mivafen.appearance']/interface[@name='GridTextAppearance']/method[@name='getTypeface' and count(parameter)=0]"
		static Delegate? cb_getTypeface_GetTypeface_Landroid_graphics_Typeface_;
#pragma warning disable 0169
		static Delegate GetGetTypefaceHandler ()
		{
			if (cb_getTypeface_GetTypeface_Landroid_graphics_Typeface_ == null)
				cb_getTypeface_GetTypeface_Landroid_graphics_Typeface_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTypeface);
			return cb_getTypeface_GetTypeface_Landroid_graphics_Typeface_;
		}

		static IntPtr n_GetTypeface (nint jnienv, nint native__this)
		{
			global::DevExpress.Android.Grid.Appearance.IGridTextAppearance __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Appearance.IGridTextAppearance> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Typeface);
		}
#pragma warning restore 0169

		/// <summary>
		/// Main typeface, independent of AffixTypeface; it can be null.
		/// </summary>
		public unsafe global::Android.Graphics.Typeface? Typeface {
			get {
				const string __id = "getTypeface.()Landroid/graphics/Typeface;";
				var __rm = _members_com_devexpress_mivafen_appearance_GridTextAppearance.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Wraps the returned handle in a Typeface, taking over the local reference as the
				// affix typeface getter does.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
