// Stand-in for MAUI's Android-only members of its handlers and Java peers (Microsoft.Maui on Android):
// the Android context a handler makes its platform view in (here the application), whether a Java
// peer has lost its Java object, and the compatibility renderers' namespace, which the grid's handler
// imports and takes nothing from (its renderer base, with no members).
using System;

namespace Microsoft.Maui.Handlers
{
    public static class ElementHandlerAndroid
    {
        extension(ElementHandler handler)
        {
            public global::Android.Content.Context Context => MauiApplication.Current;
        }
    }
}

namespace Microsoft.Maui
{
    public static class JavaObjectExtensions
    {
        public static bool IsDisposed(this Java.Lang.Object obj) => obj.Handle == IntPtr.Zero;
    }
}

namespace Microsoft.Maui.Controls.Handlers.Compatibility
{
    public abstract class VisualElementRenderer<TElement>
    {
    }
}
