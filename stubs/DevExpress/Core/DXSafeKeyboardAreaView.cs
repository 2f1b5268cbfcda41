// Stand-in for the suite's Android view under a SafeKeyboardAreaView and its keyboard listener
// (DevExpress.Maui.Core.Android.Internal). This machine has no on-screen keyboard: it stays hidden,
// its height never changes, and the whole display is free for the view.
using Android.Content;
using Android.Views;
using Microsoft.Maui.Devices;

namespace DevExpress.Maui.Core.Android.Internal {
    public interface IKeyboardHeightChangedListener {
        void OnKeyboardHeightChanged();
    }

    public class DXSafeKeyboardAreaView : ViewGroup {
        public DXSafeKeyboardAreaView(Context context) : base(context) { }

        public bool IsLegacyAPI => false;
        public bool IsKeyboardVisible => false;
        // In pixels.
        public int KeyboardHeight => 0;

        // The keyboard never changes here, so there is nothing to report to the listener.
        public void SetKeyboardHeightChangedListener(IKeyboardHeightChangedListener listener) { }
        // Views here are never laid out by a window.
        public void ForceInvalidateMeasureToRoot() { }
        // In pixels: the display's height less the keyboard's.
        public int GetAvailableDisplayHeight() => (int)DeviceDisplay.Current.MainDisplayInfo.Height - KeyboardHeight;
    }
}
