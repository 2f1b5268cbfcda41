// Stand-in for Android.Widget's ScrollView and ImageView (Mono.Android): plain views, nothing
// scrolls or is drawn; an image view keeps the drawable and bounds setting it is given.
using System;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class ScrollView : ViewGroup
    {
        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ImageView : View
    {
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable Drawable { get; private set; }

        public bool AdjustViewBounds { get; private set; }

        public void SetImageDrawable(Drawable? drawable) => Drawable = drawable;

        public void SetAdjustViewBounds(bool adjustViewBounds) => AdjustViewBounds = adjustViewBounds;
    }
}
