// Stand-in for Android.Views.Window and its flag enums (Mono.Android): the activity's window keeps
// the flags, system UI visibility and status bar colour set on it; nothing is drawn. Flag values
// are the platform's.
using System;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public class Window
    {
        internal Window(Context context) => DecorView = new View(context);

        public View DecorView { get; }

        public WindowManagerFlags Flags { get; private set; }

        public Color StatusBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400,
    }

    [Flags]
    public enum SystemUiFlags
    {
        HideNavigation = 0x2,
        Fullscreen = 0x4,
        ImmersiveSticky = 0x1000,
    }

    public enum StatusBarVisibility
    {
        Visible = 0,
    }
}
