/*
 * Asks whether a group row has a template, through one Java interface method that takes an int and
 * returns a boolean. Managed code calls a Java implementation through the invoker. Java reaches a
 * managed implementation through a delegate the invoker creates once and caches. The int is passed
 * on unchanged in both directions.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DevExpress.Android.Grid.Interfaces {
	/// <summary>
	/// No Java wrapper class is emitted for this type, because it binds an existing Java interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/devexpress/mivafen/interfaces/GroupHeaderTemplateChecker", DoNotGenerateAcw=true)]
	interface IGroupHeaderTemplateChecker : global::Java.Interop.IJavaPeerable
	{
		
		/// <summary>
		/// The runtime calls the connector named here to wire Java's hasGroupRowTemplate to a
		/// managed implementer.
		/// </summary>
		[global::Android.Runtime.Register ("hasGroupRowTemplate", "(I)Z", "GetHasGroupRowTemplate_IHandler:DevExpress.Android.Grid.Interfaces.IGroupHeaderTemplateCheckerInvoker, MivaFen.a")]
		bool HasGroupRowTemplate (int p0);
	}

	[global::Android.Runtime.Register ("com/devexpress/mivafen/interfaces/GroupHeaderTemplateChecker", DoNotGenerateAcw=true)]
	internal class IGroupHeaderTemplateCheckerInvoker : global::Java.Lang.Object, IGroupHeaderTemplateChecker {
		/// <summary>
		/// All lookups for hasGroupRowTemplate go through this shared instance.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_interfaces_GroupHeaderTemplateChecker = new XAPeerMembers ("com/devexpress/mivafen/interfaces/GroupHeaderTemplateChecker", typeof (IGroupHeaderTemplateCheckerInvoker));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {return _members_com_devexpress_mivafen_interfaces_GroupHeaderTemplateChecker;}
		}

		public IGroupHeaderTemplateCheckerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static IntPtr java_class_ref {
			get {
				return _members_com_devexpress_mivafen_interfaces_GroupHeaderTemplateChecker.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Both threshold members point at the interface, so the runtime compares managed
			// subclasses against it.
			get { return _members_com_devexpress_mivafen_interfaces_GroupHeaderTemplateChecker.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_interfaces_GroupHeaderTemplateChecker.ManagedPeerType; }
		}

		/// <summary>
		/// Holds the callback after its first creation, which also keeps it from being collected
		/// while native code uses it.
		/// </summary>
		static Delegate cb_hasGroupRowTemplate_HasGroupRowTemplate_I_Z;
#pragma warning disable 0169
		/// <summary>
		/// Creates the exception-wrapping delegate on the first call only.
		/// </summary>
		static Delegate GetHasGroupRowTemplate_IHandler ()
		{
			if (cb_hasGroupRowTemplate_HasGroupRowTemplate_I_Z == null)
				cb_hasGroupRowTemplate_HasGroupRowTemplate_I_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, bool>) n_HasGroupRowTemplate_I);
			return cb_hasGroupRowTemplate_HasGroupRowTemplate_I_Z;
		}

		/// <summary>
		/// Resolves the managed receiver for the Java this, without taking over the reference, and
		/// forwards the int.
		/// </summary>
		static bool n_HasGroupRowTemplate_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DevExpress.Android.Grid.Interfaces.IGroupHeaderTemplateChecker __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Interfaces.IGroupHeaderTemplateChecker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasGroupRowTemplate (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Places the int in a single stack-allocated JNI slot and returns Java's boolean as a
		/// bool.
		/// </summary>
		public unsafe bool HasGroupRowTemplate (int p0)
		{
			const string __id = "hasGroupRowTemplate.(I)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			// The key "hasGroupRowTemplate.(I)Z" must match the Java method exactly, or the lookup
			// fails.
			var __rm = _members_com_devexpress_mivafen_interfaces_GroupHeaderTemplateChecker.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			return __rm;
		}

	}
}
