// Stand-in for Android.Views' View, ViewGroup and MotionEvent (Mono.Android): plain managed views
// with nothing drawn; a view keeps the Context it was made in.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Context Context { get; }
        public StatusBarVisibility SystemUiVisibility { get; set; }
        // Views here are never attached to a window.
        public Android.OS.IBinder WindowToken => null;
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected virtual void OnLayout(bool changed, int l, int t, int r, int b) { }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
    }
}
