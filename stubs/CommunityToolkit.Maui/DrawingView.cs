// Stand-in for CommunityToolkit.Maui.Views.DrawingView: holds the drawn lines (there is no touch
// here to draw them) and renders lines to a PNG with the real SkiaSharp.
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Core;
using SkiaSharp;

namespace CommunityToolkit.Maui.Views;

/// <summary>
/// The toolkit's DrawingLine also has Granularity and ShouldSmoothPathWhenDrawn; this one keeps
/// only points, colour and width, so GetImageStream joins the points with straight segments.
/// </summary>
public class DrawingLine : IDrawingLine
{
    public ObservableCollection<PointF> Points { get; set; } = new();
    public Color LineColor { get; set; } = Colors.Black;
    public float LineWidth { get; set; } = 5;
}

/// <summary>
/// The toolkit's view also raises events as lines are drawn, such as DrawingLineCompleted, which
/// this one lacks.
/// </summary>
public class DrawingView : View
{
    public static readonly BindableProperty LinesProperty = BindableProperty.Create(nameof(Lines), typeof(ObservableCollection<IDrawingLine>),
        typeof(DrawingView), defaultBindingMode: BindingMode.TwoWay, defaultValueCreator: _ => new ObservableCollection<IDrawingLine>());
    public static readonly BindableProperty LineColorProperty = BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(DrawingView), Colors.Black);
    public static readonly BindableProperty LineWidthProperty = BindableProperty.Create(nameof(LineWidth), typeof(float), typeof(DrawingView), 5f);
    public static readonly BindableProperty IsMultiLineModeEnabledProperty = BindableProperty.Create(nameof(IsMultiLineModeEnabled), typeof(bool), typeof(DrawingView), false);

    public ObservableCollection<IDrawingLine> Lines { get => (ObservableCollection<IDrawingLine>)GetValue(LinesProperty); set => SetValue(LinesProperty, value); }
    public Color LineColor { get => (Color)GetValue(LineColorProperty); set => SetValue(LineColorProperty, value); }
    public float LineWidth { get => (float)GetValue(LineWidthProperty); set => SetValue(LineWidthProperty, value); }
    public bool IsMultiLineModeEnabled { get => (bool)GetValue(IsMultiLineModeEnabledProperty); set => SetValue(IsMultiLineModeEnabledProperty, value); }

    /// <summary>
    /// Draws the lines, shrunk to fit if they are larger, onto an image of the given size filled
    /// with the background, and returns it as a PNG.
    /// </summary>
    public static Task<Stream> GetImageStream(IEnumerable<IDrawingLine> lines, Size imageSize, Brush? background, CancellationToken token = default)
    {
        var info = new SKImageInfo(Math.Max(1, (int)imageSize.Width), Math.Max(1, (int)imageSize.Height));
        using var surface = SKSurface.Create(info);
        var canvas = surface.Canvas;
        canvas.Clear(background is SolidColorBrush brush ? ToSK(brush.Color) : SKColors.Transparent);
        var points = lines.SelectMany(l => l.Points).ToList();
        if(points.Count > 0)
        {
            float minX = points.Min(p => p.X), minY = points.Min(p => p.Y);
            float scale = Math.Min(1, Math.Min(info.Width / Math.Max(1, points.Max(p => p.X) - minX), info.Height / Math.Max(1, points.Max(p => p.Y) - minY)));
            canvas.Scale(scale);
            canvas.Translate(-minX, -minY);
            foreach(var line in lines)
            {
                using var paint = new SKPaint { Color = ToSK(line.LineColor), StrokeWidth = line.LineWidth, Style = SKPaintStyle.Stroke, IsAntialias = true, StrokeCap = SKStrokeCap.Round };
                using var path = new SKPath();
                for(int i = 0; i < line.Points.Count; i++)
                {
                    if(i == 0) path.MoveTo(line.Points[i].X, line.Points[i].Y);
                    else path.LineTo(line.Points[i].X, line.Points[i].Y);
                }
                canvas.DrawPath(path, paint);
            }
        }
        using var image = surface.Snapshot();
        using var data = image.Encode(SKEncodedImageFormat.Png, 100);
        return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
    }

    static SKColor ToSK(Color color) => color is null ? SKColors.Black : new SKColor((byte)(color.Red * 255), (byte)(color.Green * 255), (byte)(color.Blue * 255), (byte)(color.Alpha * 255));
}
