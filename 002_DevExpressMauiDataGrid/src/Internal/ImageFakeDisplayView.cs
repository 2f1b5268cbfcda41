/*
 * Wraps a DXImage whose Android ImageView can receive a drawable directly. UpdateCore sets
 * nothing, so the picture comes only from SetPlatformImage.
 */
using Android.Graphics.Drawables;
using Android.Widget;
using DevExpress.Maui.Core;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.DataGrid.Internal;
public class ImageFakeDisplayView : FakeDisplayView {
    protected new DXImage Content {
        get { return (DXImage)base.Content; }
    }
#nullable enable
    /// <summary>
    /// This is null until the DXImage has a handler backed by an Android ImageView, and until then
    /// SetPlatformImage does nothing.
    /// </summary>
    ImageView? PView => Content?.Handler?.PlatformView as ImageView;
    public ImageFakeDisplayView() : base(new DXImage()) { }
    public override void Clear() {
        // Clearing both the bound source and the native drawable leaves no stale image behind.
        Content.ClearValue(Image.SourceProperty);
        SetPlatformImage(null);
    }
    public void SetPlatformImage(Drawable? image) {
        ImageView? pView = PView;
        if(pView is null)
            return;
        pView.SetImageDrawable(image);
        pView.SetAdjustViewBounds(true);
    }
#nullable restore
    protected override void UpdateCore(GridColumn column, int rowHandle) { }
}
