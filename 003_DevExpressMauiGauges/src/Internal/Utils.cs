/*
 * Geometry helpers for radial layouts. They map a value linearly to an angle, measure the
 * width-to-height ratio of an arc's bounding box, and fit the largest centered rectangle of a
 * given ratio inside bounds. Both GetBoundsWithRatio overloads run the same logic, one for MAUI
 * Rect and one for SkiaSharp SKRect.
 */
namespace DevExpress.Maui.Gauges.Internal;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Graphics;
using SkiaSharp;
public static class Utils {
	/// <summary>
	/// Scales the value's fraction of the range onto the sweep; for example, value 50 in 0..100
	/// with a sweep of 270 gives 135.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static float ValueToAngle(double value, double startValue, double endValue, double sweepAngle)
		=> (float)((value - startValue) / (endValue - startValue) * sweepAngle);
	/// <summary>
	/// Uses the full width if the derived height fits, otherwise the full height; for example,
	/// ratio 2 in a 100x100 box gives 100x50.
	/// </summary>
	internal static Rect GetBoundsWithRatio(Rect bounds, double ratio) {
		Size size = new Size();
		if(ratio > 1) {
			if(bounds.Height >= bounds.Width / ratio) {
				size.Width = bounds.Width;
				size.Height = bounds.Width / ratio;
			} else if(bounds.Width >= bounds.Height * ratio) {
				size.Height = bounds.Height;
				size.Width = bounds.Height * ratio;
			}
			else throw new ArgumentException($"Cannot calc bounds with given ratio {ratio}.");
		}
		 else {
			if(bounds.Width >= bounds.Height * ratio) {
				size.Height = bounds.Height;
				size.Width = bounds.Height * ratio;
			}
			else if(bounds.Height >= bounds.Width / ratio) {
				size.Width = bounds.Width;
				size.Height = bounds.Width / ratio;
			}
			else throw new ArgumentException($"Cannot calc bounds with given ratio {ratio}.");
		}
		// Centers the result; in the 100x100 example, the top moves down by (100-50)/2 = 25.
		return new Rect(new Point(bounds.X + (bounds.Width - size.Width) / 2, bounds.Y + (bounds.Height - size.Height) / 2), size);
	}
	internal static SKRect GetBoundsWithRatio(SKRect bounds, float ratio) {
		SKSize size = new SKSize();
		if(ratio > 1) {
			if(bounds.Height >= bounds.Width / ratio) {
				size.Width = bounds.Width;
				size.Height = bounds.Width / ratio;
			} else if(bounds.Width >= bounds.Height * ratio) {
				size.Height = bounds.Height;
				size.Width = bounds.Height * ratio;
			}
			else throw new ArgumentException($"Cannot calc bounds with given ratio {ratio}.");
		} else {
			if(bounds.Width >= bounds.Height * ratio) {
				size.Height = bounds.Height;
				size.Width = bounds.Height * ratio;
			}
			else if(bounds.Height >= bounds.Width / ratio) {
				size.Width = bounds.Width;
				size.Height = bounds.Width / ratio;
			}
			else throw new ArgumentException($"Cannot calc bounds with given ratio {ratio}.");
		}
		float left = bounds.Left + (bounds.Width - size.Width) / 2;
		float top = bounds.Top + (bounds.Height - size.Height) / 2;
		return new SKRect(left, top, left + size.Width, top + size.Height);
	}
	internal static double GetRatio(double startAngle, double endAngle) {
		const double threeSixty = 360;
		// A full turn or more covers the whole circle, whose bounding box is square.
		if(Math.Abs(endAngle - startAngle) >= threeSixty) return 1;
		double minCos = 1;
		double maxCos = -1;
		double minSin = 1;
		double maxSin = -1;
		double minAngle = Math.Min(startAngle, endAngle);
		double maxAngle = Math.Max(startAngle, endAngle);
		// Samples each whole degree and tracks the sine and cosine extremes of the points on the
		// unit circle.
		for(double i = minAngle; i <= maxAngle; ++i) {
			var (sin,cos) = Math.SinCos(i / 180d * Math.PI);
			minSin = Math.Min(minSin, sin);
			minCos = Math.Min(minCos, cos);
			maxSin = Math.Max(maxSin, sin);
			maxCos = Math.Max(maxCos, cos);
		}
		// Returns the sampled box's width over its height; for example, 0..180 degrees gives cos
		// -1..1 and sin 0..1, so 2/1 = 2.
		return (maxCos - minCos) / (maxSin - minSin);
	}
}
