/*
 * Android handler for SafeKeyboardAreaView that creates a DXSafeKeyboardAreaView as the platform
 * view. Whenever a virtual view is attached, it registers itself as that view's keyboard height
 * listener, and it clears the registration on disconnect. On attach and on every keyboard change,
 * it converts the platform keyboard height from pixels to device-independent units. It then passes
 * that height and the keyboard visibility to the virtual view.
 */
using Android.Runtime;
using Android.Views;
using DevExpress.Maui.Core.Android.Internal;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using System.Diagnostics.CodeAnalysis;
namespace DevExpress.Maui.Core.Internal {
	public class SafeKeyboardAreaViewHandler : DXViewBaseHandler, IKeyboardHeightChangedListener {
		/// <summary>
		/// Casts the base virtual view, so it assumes a SafeKeyboardAreaView is attached.
		/// </summary>
		public new SafeKeyboardAreaView VirtualView => (SafeKeyboardAreaView)base.VirtualView;
		public bool IsLegacyAPI => ((DXSafeKeyboardAreaView)PlatformView).IsLegacyAPI;
		protected override ViewGroup CreatePlatformView() {
			return new DXSafeKeyboardAreaView(Context);
		}
		protected override void InitOnVirtualViewChanged([NotNull] ViewGroup pView, DXViewBaseCore ov, [NotNull] DXViewBaseCore nv) {
			base.InitOnVirtualViewChanged(pView, ov, nv);
			DXSafeKeyboardAreaView nativeView = (DXSafeKeyboardAreaView)pView;
			// Pushes the current keyboard state at once, so a newly attached view is up to date
			// before any change event arrives.
			UpdateKeyboardHeight();
			nativeView.SetKeyboardHeightChangedListener(this);
		}
		protected override void UnInit([NotNull] ViewGroup pView) {
			base.UnInit(pView);
			((DXSafeKeyboardAreaView)pView).SetKeyboardHeightChangedListener(null);
		}
		void IKeyboardHeightChangedListener.OnKeyboardHeightChanged() {
			UpdateKeyboardHeight();
		}
		void UpdateKeyboardHeight() {
			DXSafeKeyboardAreaView nativeView = (DXSafeKeyboardAreaView)PlatformView;
			// Converts pixels to device-independent units; 900 px at density 2.5 gives 360.
			double androidKeyboardHeight = Context!.FromPixels(nativeView.KeyboardHeight);
			// Android does not support the safe top setting.
			double topSafeArea = 0;
			VirtualView.UpdateKeyboardInfoAsync(nativeView.IsKeyboardVisible, androidKeyboardHeight, topSafeArea, true);
		}
		internal void ForceInvalidateMeasureToRoot() {
			((DXSafeKeyboardAreaView)PlatformView).ForceInvalidateMeasureToRoot();
		}
		internal double GetAvailableDisplayHeight() {
			var nativeView = (DXSafeKeyboardAreaView)PlatformView;
			// Converted the same way as the keyboard height, so both values share one unit.
			return Context!.FromPixels(nativeView.GetAvailableDisplayHeight());
		}
	}
}
