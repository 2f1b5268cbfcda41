// Stand-in for Android.Graphics.Drawables.Drawable (Mono.Android): an image a view shows.
using System;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        protected Drawable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
