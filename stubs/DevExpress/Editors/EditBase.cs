// Stand-in for the control suite's EditBase: the box, label, icons and text appearance shared by
// its editors, as the grid's in-place editors and the app's pages set them. Drawing is the
// renderer's.
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Editors;

public abstract partial class EditBase : ContentView {
    public static readonly BindableProperty
        LabelTextProperty = Bp.Create<EditBase, string>(nameof(LabelText)),
        PlaceholderTextProperty = Bp.Create<EditBase, string>(nameof(PlaceholderText)),
        PlaceholderColorProperty = Bp.Create<EditBase, Color>(nameof(PlaceholderColor)),
        TextColorProperty = Bp.Create<EditBase, Color>(nameof(TextColor)),
        DisabledTextColorProperty = Bp.Create<EditBase, Color>(nameof(DisabledTextColor)),
        TextFontSizeProperty = Bp.Create<EditBase, double>(nameof(TextFontSize)),
        TextFontFamilyProperty = Bp.Create<EditBase, string>(nameof(TextFontFamily)),
        TextHorizontalAlignmentProperty = Bp.Create<EditBase, TextAlignment>(nameof(TextHorizontalAlignment)),
        TextVerticalAlignmentProperty = Bp.Create<EditBase, TextAlignment>(nameof(TextVerticalAlignment), TextAlignment.Center),
        ClearIconVisibilityProperty = Bp.Create<EditBase, IconVisibility>(nameof(ClearIconVisibility)),
        IsStartIconVisibleProperty = Bp.Create<EditBase, bool>(nameof(IsStartIconVisible), true),
        IsEndIconVisibleProperty = Bp.Create<EditBase, bool>(nameof(IsEndIconVisible), true),
        IsErrorIconVisibleProperty = Bp.Create<EditBase, bool>(nameof(IsErrorIconVisible), true),
        IconVerticalAlignmentProperty = Bp.Create<EditBase, LayoutAlignment>(nameof(IconVerticalAlignment), LayoutAlignment.Center),
        BoxMinHeightProperty = Bp.Create<EditBase, double>(nameof(BoxMinHeight)),
        BoxPaddingProperty = Bp.Create<EditBase, Thickness>(nameof(BoxPadding)),
        BorderThicknessProperty = Bp.Create<EditBase, double>(nameof(BorderThickness), 1d),
        FocusedBorderThicknessProperty = Bp.Create<EditBase, double>(nameof(FocusedBorderThickness), 2d),
        CornerRadiusProperty = Bp.Create<EditBase, CornerRadius>(nameof(CornerRadius));

    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }
    public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public Color DisabledTextColor { get => (Color)GetValue(DisabledTextColorProperty); set => SetValue(DisabledTextColorProperty, value); }
    public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
    public string TextFontFamily { get => (string)GetValue(TextFontFamilyProperty); set => SetValue(TextFontFamilyProperty, value); }
    public TextAlignment TextHorizontalAlignment { get => (TextAlignment)GetValue(TextHorizontalAlignmentProperty); set => SetValue(TextHorizontalAlignmentProperty, value); }
    public TextAlignment TextVerticalAlignment { get => (TextAlignment)GetValue(TextVerticalAlignmentProperty); set => SetValue(TextVerticalAlignmentProperty, value); }
    public IconVisibility ClearIconVisibility { get => (IconVisibility)GetValue(ClearIconVisibilityProperty); set => SetValue(ClearIconVisibilityProperty, value); }
    public bool IsStartIconVisible { get => (bool)GetValue(IsStartIconVisibleProperty); set => SetValue(IsStartIconVisibleProperty, value); }
    public bool IsEndIconVisible { get => (bool)GetValue(IsEndIconVisibleProperty); set => SetValue(IsEndIconVisibleProperty, value); }
    public bool IsErrorIconVisible { get => (bool)GetValue(IsErrorIconVisibleProperty); set => SetValue(IsErrorIconVisibleProperty, value); }
    public LayoutAlignment IconVerticalAlignment { get => (LayoutAlignment)GetValue(IconVerticalAlignmentProperty); set => SetValue(IconVerticalAlignmentProperty, value); }
    public double BoxMinHeight { get => (double)GetValue(BoxMinHeightProperty); set => SetValue(BoxMinHeightProperty, value); }
    public Thickness BoxPadding { get => (Thickness)GetValue(BoxPaddingProperty); set => SetValue(BoxPaddingProperty, value); }
    public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
    public double FocusedBorderThickness { get => (double)GetValue(FocusedBorderThicknessProperty); set => SetValue(FocusedBorderThicknessProperty, value); }
    public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

    /// <summary>Raised when the user ends input (the Enter key, or a scanner's end of line).</summary>
    public event EventHandler Completed;
    /// <summary>What the platform's editor calls when input ends; the host's keyboard calls it too.</summary>
    public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
}
