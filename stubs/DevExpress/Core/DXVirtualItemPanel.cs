// Stand-in for the part of DXVirtualItemPanel (DevExpress.Maui.Core.Internal) that 001's
// DXVirtualItemPanel.Core.cs calls and doesn't hold.
using System;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Core.Internal {
    public partial class DXVirtualItemPanel {
        /// <summary>
        /// Keeps the offset within the extent, so the viewport never runs past the last item.
        /// </summary>
        void CorrectOffsetIfNeeded() {
            Offset = new Point(Math.Min(Offset.X, Math.Max(0, ExtentWidth - ViewportWidth)), Math.Min(Offset.Y, Math.Max(0, ExtentHeight - ViewportHeight)));
        }
    }
}
