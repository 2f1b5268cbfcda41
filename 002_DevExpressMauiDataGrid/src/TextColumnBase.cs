/*
 * Base for grid columns that show and edit text. It holds per-column font, decoration, wrapping,
 * clear-icon and placeholder settings and styles the EditBase editor used in cells. Six of its
 * properties raise an after-property-changed notification on the column; ClearIconVisibility and
 * PlaceholderText do not. SetupEditor strips the editor's box and icons and applies the resolved
 * appearance. SubscribeEditor is sealed, so every subclass gets the Completed hookup before its
 * own SubscribeEditorCore subscriptions. The GetActual overrides let a property set on this column
 * win over what GridColumn resolves.
 */
using System;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.Editors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.DataGrid;

public abstract class TextColumnBase : GridColumn
{
    public static readonly BindableProperty FontColorProperty = BindingUtils.Instance.CreateBindableProperty<TextColumnBase, Color>(nameof(FontColor), DXColor.Default, BindingMode.OneWay,
        propertyChanged: (x, o, n) => ((TextColumnBase)x).RaiseAfterPropertyChanged(nameof(LineBreakMode)));
    /// <summary>
    /// A default of 0 does not mean "use 0": GetActuaFontSize checks IsSet, not the value, so an
    /// unset size defers to the base while an explicitly set 0 still overrides it.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty = BindingUtils.Instance.CreateBindableProperty<TextColumnBase, double>(nameof(FontSize), 0, BindingMode.OneWay,
        propertyChanged: (x, o, n) => ((TextColumnBase)x).RaiseAfterPropertyChanged(nameof(FontSize)));
    public static readonly BindableProperty FontFamilyProperty = BindingUtils.Instance.CreateBindableProperty<TextColumnBase, string>(nameof(FontFamily), string.Empty, BindingMode.OneWay,
        propertyChanged: (x, o, n) => ((TextColumnBase)x).RaiseAfterPropertyChanged(nameof(FontFamily)));
    public static readonly BindableProperty FontAttributesProperty = BindingUtils.Instance.CreateBindableProperty<TextColumnBase, FontAttributes>(nameof(FontAttributes), FontAttributes.None, BindingMode.OneWay,
        propertyChanged: (x, o, n) => ((TextColumnBase)x).RaiseAfterPropertyChanged(nameof(FontAttributes)));
    public static readonly BindableProperty TextDecorationsProperty = BindingUtils.Instance.CreateBindableProperty<TextColumnBase, TextDecorations>(nameof(TextDecorations), TextDecorations.None, BindingMode.OneWay,
        propertyChanged: (x, o, n) => ((TextColumnBase)x).RaiseAfterPropertyChanged(nameof(TextDecorations)));
    public static readonly BindableProperty LineBreakModeProperty = BindingUtils.Instance.CreateBindableProperty<TextColumnBase, LineBreakMode>(nameof(LineBreakMode), LineBreakMode.WordWrap, BindingMode.OneWay,
        propertyChanged: (x, o, n) => ((TextColumnBase)x).RaiseAfterPropertyChanged(nameof(LineBreakMode)));
    public static readonly BindableProperty ClearIconVisibilityProperty = BindingUtils.Instance.CreateBindableProperty<TextColumnBase, IconVisibility>(nameof(ClearIconVisibility), IconVisibility.Auto);
    public static readonly BindableProperty PlaceholderTextProperty = BindingUtils.Instance.CreateBindableProperty<TextColumnBase, string>(nameof(PlaceholderText), string.Empty);
    public Color FontColor { get => (Color)GetValue(FontColorProperty); set => SetValue(FontColorProperty, value); }
    /// <summary>
    /// The converter lets XAML give named font sizes as well as numbers.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(FontSizeConverter))]
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
    public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
    public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
    public IconVisibility ClearIconVisibility { get => (IconVisibility)GetValue(ClearIconVisibilityProperty); set => SetValue(ClearIconVisibilityProperty, value); }
    public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }

    /// <summary>
    /// Measure mode falls back from the column to the parent grid and then to Full; for example, a
    /// null column value with no parent gives Full.
    /// </summary>
    internal override BestFitMeasureMode ActualBestFitMeasureMode => BestFitMeasureMode ?? (Parent?.BestFitMeasureMode ?? DataGrid.BestFitMeasureMode.Full);

    protected override void SetupEditor(VisualElement editableView, bool isAutoRow) {
        // Every editor reaching here must derive from EditBase, or the cast throws.
        var contentView = (EditBase)editableView;
        // A zero minimum height, zero border, focus border and corner radius, and the hidden
        // start, end and error icons below make the editor sit flush inside the cell.
        contentView.BoxMinHeight = 0;
        // The padding comes from ActualAppearance, so the editor text sits with the same padding
        // the appearance defines.
        contentView.BoxPadding = ActualAppearance.Padding;
        contentView.BorderThickness = 0;
        contentView.FocusedBorderThickness = 0;
        contentView.CornerRadius = 0;
        contentView.IsStartIconVisible = false;
        contentView.IsEndIconVisible = false;
        contentView.IsErrorIconVisible = false;
        contentView.TextHorizontalAlignment = HorizontalContentAlignment;
        contentView.TextVerticalAlignment = VerticalContentAlignment;
        contentView.VerticalOptions = LayoutOptions.Fill;
        contentView.IconVerticalAlignment = LayoutAlignment.Center;
        // Text color, size and family come from ActualAppearance, not directly from this column's
        // properties. FontAttributes, TextDecorations and LineBreakMode are not applied to the
        // editor here.
        contentView.TextColor = ActualAppearance.FontColor;
        contentView.TextFontSize = ActualAppearance.FontSize;
        contentView.TextFontFamily = ActualAppearance.FontFamily;
        // The auto row never shows a clear icon; other rows use the column's setting, which is
        // Auto by default.
        contentView.ClearIconVisibility = isAutoRow ? IconVisibility.Never : ClearIconVisibility;
        contentView.PlaceholderText = PlaceholderText;
    }
    protected sealed override void SubscribeEditor(VisualElement editableView, bool isAutoRow)
    {
        ((EditBase)editableView).Completed += OnEditorCompletedAction;
        // Completed is hooked before the subclass subscribes, so the completion handler is
        // attached first for every editor.
        SubscribeEditorCore(editableView, isAutoRow);
    }
    protected abstract void SubscribeEditorCore(VisualElement editableView, bool isAutoRow);
    /// <summary>
    /// Unsubscribing first means each subscription fires at most once. Then the grid's editor is
    /// closed, so Parent must be set by the time the user completes an edit.
    /// </summary>
    protected virtual void OnEditorCompletedAction(object sender, EventArgs e) {
        ((EditBase)sender).Completed -= OnEditorCompletedAction;
        this.Parent.CloseEditor(true);
    }
    /// <summary>
    /// Each GetActual override takes a value only when it was set on this column, judged by IsSet
    /// rather than by comparison with the default, and otherwise returns GridColumn's result.
    /// </summary>
    internal override Color GetActuaFontColor() => IsSet(FontColorProperty) ? FontColor : base.GetActuaFontColor();
    internal override double GetActuaFontSize() => IsSet(FontSizeProperty) ? FontSize : base.GetActuaFontSize();
    internal override string GetActualFontFamily() => IsSet(FontFamilyProperty) ? FontFamily : base.GetActualFontFamily();
    internal override FontAttributes GetActualFontAttributes() => IsSet(FontAttributesProperty) ? FontAttributes : base.GetActualFontAttributes();
    internal override TextDecorations GetActualTextDecorations() => IsSet(TextDecorationsProperty) ? TextDecorations : base.GetActualTextDecorations();
}
