// Stand-in for Android.Graphics' Color, Rect, Typeface and Bitmap (Mono.Android): plain values with no renderer.
using System;
using Android.Runtime;

namespace Android.Graphics
{
    public readonly struct Color
    {
        readonly int _argb;
        public Color(int argb) => _argb = argb;
        public int ToArgb() => _argb;

        // "#RRGGBB" or "#AARRGGBB", as Android parses it.
        public static Color ParseColor(string colorString)
        {
            // A colour name such as "red" throws FormatException here, though Android accepts
            // names; hex without '#' also parses here.
            var hex = colorString.TrimStart('#');
            var argb = Convert.ToUInt32(hex, 16);
            return new Color((int)(hex.Length == 6 ? 0xFF000000 | argb : argb));
        }
    }

    public class Rect : Java.Lang.Object
    {
        protected Rect(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Typeface : Java.Lang.Object
    {
        protected Typeface(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        Bitmap(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int Width { get; }
    }
}
