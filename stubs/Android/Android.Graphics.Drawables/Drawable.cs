// Stand-in for Android.Graphics.Drawables' Drawable and BitmapDrawable (Mono.Android): an image a view
// shows, and one drawn from a bitmap.
using System;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        protected Drawable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class BitmapDrawable : Drawable
    {
        protected BitmapDrawable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Bitmap Bitmap { get; }
    }
}
