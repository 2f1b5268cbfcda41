// Stand-in for the suite's SafeKeyboardAreaView (DevExpress.Maui.Core): a layout that keeps its
// children clear of the on-screen keyboard and of the unsafe top area, as its handler reports them.
using System.Threading.Tasks;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui;

namespace DevExpress.Maui.Core {
    public class SafeKeyboardAreaView : DXViewBase {
        static SafeKeyboardAreaView() {
            DevExpressHandlers.TryAddHandler<SafeKeyboardAreaView, SafeKeyboardAreaViewHandler>();
        }

        public bool IsKeyboardVisible { get; private set; }
        public double KeyboardHeight { get; private set; }

        /// <summary>
        /// Heights are in device-independent units; nothing is drawn here, so there is no animation.
        /// </summary>
        public Task UpdateKeyboardInfoAsync(bool isKeyboardVisible, double keyboardHeight, double topSafeArea, bool animate) {
            IsKeyboardVisible = isKeyboardVisible;
            KeyboardHeight = keyboardHeight;
            Padding = new Thickness(Padding.Left, topSafeArea, Padding.Right, isKeyboardVisible ? keyboardHeight : 0);
            return Task.CompletedTask;
        }
    }
}
