/*
 * Describes the styling of exported grid bricks. ExportBrickAppearance holds optional settings,
 * where null means "not set", and Apply layers one appearance over another into a new copy.
 * ExportBrickDefaultAppearances builds its presets from one base: headers add a grey background,
 * total summaries also drop the border, and group rows and group summaries further change the
 * horizontal alignment.
 */
using DevExpress.Data;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;

namespace DevExpress.Maui.DataGrid;
/// <summary>
/// Bundles a cell's content with its resolved appearance and the MAUI context needed to render it.
/// </summary>
internal record struct CellPrintData(object Content, ExportBrickAppearance Appearance, IMauiContext Context);

public class ExportBrickAppearance {
	public Color Background { get; set; }
	public Color Foreground { get; set; }
	public Thickness? Padding { get; set; }
	public double? BorderThickness { get; set; }
	public Color BorderColor { get; set; }
	public string FontFamily { get; set; }
	public double? FontSize { get; set; }
	public FontStyle? FontStyle { get; set; }

	public TextAlignment? HorizontalTextAlignment { get; set; }
	public TextAlignment? VerticalTextAlignment { get; set; }

	/// <summary>
	/// Only the set values of the overlay replace values in a clone, so the receiver is not
	/// changed. For example, a base with FontSize 11 under an overlay that sets only Background
	/// keeps 11 and takes the new background. A null overlay returns this instance itself, not a
	/// copy.
	/// </summary>
	internal ExportBrickAppearance Apply(ExportBrickAppearance appearance) {
		if(appearance == null)
			return this;
		ExportBrickAppearance result = Clone();
		if(appearance.Background != null)
			result.Background = appearance.Background;
		if(appearance.Foreground != null)
			result.Foreground = appearance.Foreground;
		if(appearance.Padding.HasValue)
			result.Padding = appearance.Padding.Value;
		if(appearance.BorderThickness.HasValue)
			result.BorderThickness = appearance.BorderThickness.Value;
		if(appearance.BorderColor != null)
			result.BorderColor = appearance.BorderColor;

		if(appearance.FontFamily != null)
			result.FontFamily = appearance.FontFamily;
		if(appearance.FontSize.HasValue)
			result.FontSize = appearance.FontSize.Value;
		if(appearance.FontStyle.HasValue)
			result.FontStyle = appearance.FontStyle.Value;

		if(appearance.HorizontalTextAlignment.HasValue)
			result.HorizontalTextAlignment = appearance.HorizontalTextAlignment.Value;
		if(appearance.VerticalTextAlignment.HasValue)
			result.VerticalTextAlignment = appearance.VerticalTextAlignment.Value;

		return result;
	}
	/// <summary>
	/// The copy is shallow: Color objects are shared by reference, while the nullable value types
	/// are copied.
	/// </summary>
	internal ExportBrickAppearance Clone() => new ExportBrickAppearance() {
		Background = Background,
		Foreground = Foreground,
		Padding = Padding,
		BorderThickness = BorderThickness,
		BorderColor = BorderColor,
		FontFamily = FontFamily,
		FontSize = FontSize,
		FontStyle = this.FontStyle,
		HorizontalTextAlignment = HorizontalTextAlignment,
		VerticalTextAlignment = VerticalTextAlignment
	};
}

/// <summary>
/// Each preset is built once, in the order the property initializers run, from a chain of factory
/// methods.
/// </summary>
public static class ExportBrickDefaultAppearances {
	public static ExportBrickAppearance ColumnHeader { get; } = CreateColumnHeaderAppearance();
	public static ExportBrickAppearance GroupRow { get; } = CreateGroupRowAppearance();
	public static ExportBrickAppearance GroupSummary { get; } = CreateGroupSummaryAppearance();
	public static ExportBrickAppearance TotalSummary { get; } = CreateTotalSummaryAppearance();
	public static ExportBrickAppearance Cell { get; } = CreateCellAppearance();

	static ExportBrickAppearance CreateColumnHeaderAppearance() {
		var result = CreateDefaultAppearance();
		result.Background = Color.FromArgb("#EAEAEA");
		return result;
	}
	static ExportBrickAppearance CreateCellAppearance() => CreateDefaultAppearance();
	static ExportBrickAppearance CreateTotalSummaryAppearance() {
		var result = CreateColumnHeaderAppearance();
		// A border thickness of 0 is inherited by the group row and group summary presets, which
		// are built from this one.
		result.BorderThickness = 0;
		return result;
	}
	static ExportBrickAppearance CreateGroupRowAppearance() {
		var result = CreateTotalSummaryAppearance();
		result.HorizontalTextAlignment = TextAlignment.Start;
		return result;
	}
	static ExportBrickAppearance CreateGroupSummaryAppearance() {
		var result = CreateTotalSummaryAppearance();
		result.HorizontalTextAlignment = TextAlignment.End;
		return result;
	}
	/// <summary>
	/// The base preset sets every property, so the presets never leave a value unset. The padding
	/// is 10 left and right and 6 top and bottom.
	/// </summary>
	static ExportBrickAppearance CreateDefaultAppearance() {
		return new ExportBrickAppearance() {
			FontFamily = "Arial",
			FontSize = 11,
			FontStyle = FontStyle.Regular,
			Background = Colors.White,
			Foreground = Colors.Black,
			BorderThickness = 1,
			BorderColor = Color.FromArgb("#C6C6C6"),
			Padding = new Thickness(10, 6, 10, 6),
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalTextAlignment = TextAlignment.Center,
		};
	}
}
