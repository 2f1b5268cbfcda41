// Stand-in for CommunityToolkit.Maui.Core.IDrawingLine: one stroke of a drawing view.
using System.Collections.ObjectModel;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Core;

public interface IDrawingLine
{
    ObservableCollection<PointF> Points { get; set; }
    Color LineColor { get; set; }
    float LineWidth { get; set; }
}
