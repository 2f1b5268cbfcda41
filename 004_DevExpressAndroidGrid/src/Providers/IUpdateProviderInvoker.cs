/*
 * Connects managed code and the Java UpdateProvider interface, which has isLocked, beginUpdate and
 * endUpdate. Managed calls go to Java as abstract-method invocations with no arguments, all
 * through one peer-members table. Java calls reach a managed implementation through static
 * callbacks whose delegates are built on first request and cached. Nothing here checks how
 * BeginUpdate and EndUpdate pair or nest, because each call is forwarded unchanged.
 */
using System;
using Java.Interop;

using Android.Runtime;

namespace DevExpress.Android.Grid.Providers {
	[global::Android.Runtime.Register ("com/devexpress/mivafen/providers/UpdateProvider", DoNotGenerateAcw=true)]
	internal class IUpdateProviderInvoker : global::Java.Lang.Object, IUpdateProvider {
		/// <summary>
		/// Single table for the Java interface, used by every outgoing call and by the class and
		/// type properties.
		/// </summary>
		static readonly JniPeerMembers _members_com_devexpress_mivafen_providers_UpdateProvider = new XAPeerMembers ("com/devexpress/mivafen/providers/UpdateProvider", typeof (IUpdateProviderInvoker));

		static IntPtr java_class_ref {
			get { return _members_com_devexpress_mivafen_providers_UpdateProvider.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_devexpress_mivafen_providers_UpdateProvider; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members_com_devexpress_mivafen_providers_UpdateProvider.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_devexpress_mivafen_providers_UpdateProvider.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java handle. The transfer value decides who owns the reference.
		/// </summary>
		public IUpdateProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Cached delegate, built on the first call of the handler below.
		/// </summary>
		static Delegate cb_isLocked_IsLocked_Z;
#pragma warning disable 0169
		static Delegate GetIsLockedHandler ()
		{
			if (cb_isLocked_IsLocked_Z == null)
				cb_isLocked_IsLocked_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsLocked);
			return cb_isLocked_IsLocked_Z;
		}

		/// <summary>
		/// Java-to-managed entry for isLocked. It reads the managed property on the resolved
		/// receiver, which keeps the Java caller's reference.
		/// </summary>
		static bool n_IsLocked (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Providers.IUpdateProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLocked;
		}

		/// <summary>
		/// Shows the Java isLocked() as a read-only property. A null argument pointer is passed
		/// because the method takes no arguments.
		/// </summary>
		public unsafe bool IsLocked {
			get {
				const string __id = "isLocked.()Z";
				var __rm = _members_com_devexpress_mivafen_providers_UpdateProvider.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_beginUpdate_BeginUpdate_V;
		static Delegate GetBeginUpdateHandler ()
		{
			if (cb_beginUpdate_BeginUpdate_V == null)
				cb_beginUpdate_BeginUpdate_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_BeginUpdate);
			return cb_beginUpdate_BeginUpdate_V;
		}

		/// <summary>
		/// Java-to-managed entry that forwards beginUpdate to the managed object.
		/// </summary>
		static void n_BeginUpdate (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Providers.IUpdateProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.BeginUpdate ();
		}

		/// <summary>
		/// Calls the Java beginUpdate with no arguments and no result.
		/// </summary>
		public unsafe void BeginUpdate ()
		{
			const string __id = "beginUpdate.()V";
			_members_com_devexpress_mivafen_providers_UpdateProvider.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		static Delegate cb_endUpdate_EndUpdate_V;
		static Delegate GetEndUpdateHandler ()
		{
			if (cb_endUpdate_EndUpdate_V == null)
				cb_endUpdate_EndUpdate_V = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EndUpdate);
			return cb_endUpdate_EndUpdate_V;
		}

		/// <summary>
		/// Java-to-managed entry that forwards endUpdate to the managed object.
		/// </summary>
		static void n_EndUpdate (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::DevExpress.Android.Grid.Providers.IUpdateProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EndUpdate ();
		}

		/// <summary>
		/// Calls the Java endUpdate. Like BeginUpdate, it passes no arguments and tracks no state
		/// of its own.
		/// </summary>
		public unsafe void EndUpdate ()
		{
			const string __id = "endUpdate.()V";
			_members_com_devexpress_mivafen_providers_UpdateProvider.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

#pragma warning restore 0169
	}
}
