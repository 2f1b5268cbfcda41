// Stand-in for SkiaSharp.Views.Maui's canvas view (SkiaSharp.Views.Maui.Controls): InvalidateSurface
// paints with the real SkiaSharp onto a surface of the view's size and raises PaintSurface.
using System;
using Microsoft.Maui.Controls;

namespace SkiaSharp.Views.Maui {
    public class SKPaintSurfaceEventArgs : EventArgs {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info) {
            Surface = surface;
            Info = info;
        }
        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }
}

namespace SkiaSharp.Views.Maui.Controls {
    public class SKCanvasView : View {
        public event EventHandler<SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Paints at once; a view with no size yet has nothing to paint.
        /// </summary>
        public void InvalidateSurface() {
            var info = new SKImageInfo((int)Math.Ceiling(Width), (int)Math.Ceiling(Height));
            if(info.Width <= 0 || info.Height <= 0) return;
            using var surface = SKSurface.Create(info);
            PaintSurface?.Invoke(this, new SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs(surface, info));
        }
    }
}

namespace SkiaSharp.Views.Maui.Handlers {
    public class SKCanvasViewHandler : Microsoft.Maui.Handlers.ViewHandler<SkiaSharp.Views.Maui.Controls.SKCanvasView, object> {
        public SKCanvasViewHandler() : base(ViewMapper) { }
        protected override object CreatePlatformView() => new object();
    }
}

namespace SkiaSharp.Views.Maui.Controls.Hosting {
    using Microsoft.Maui.Hosting;
    using SkiaSharp.Views.Maui.Handlers;

    public static class AppHostBuilderExtensions {
        public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder) =>
            builder.ConfigureMauiHandlers(handlers => handlers.AddHandler<SkiaSharp.Views.Maui.Controls.SKCanvasView, SKCanvasViewHandler>());
    }
}
