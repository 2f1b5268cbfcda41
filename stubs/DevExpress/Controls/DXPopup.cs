// Stand-in for the control suite's DXPopupBase and DXPopup: content shown over the page while
// the two-way IsOpen is true (it is visible only then), with its closing events. Placement,
// shadow and scrim are the renderer's.
using System;
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Controls;

public enum PopupHorizontalAlignment { Center, Right, End }
public enum PopupVerticalAlignment { Center, Top, Start }

public abstract class DXPopupBase : ContentView {
    public static readonly BindableProperty IsOpenProperty = Bp.Create<DXPopupBase, bool>(nameof(IsOpen), false, BindingMode.TwoWay, (b, o, n) => ((DXPopupBase)b).OnIsOpenChanged((bool)n));
    public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
    public event EventHandler<CancelEventArgs> Closing;
    public event EventHandler Closed;

    protected DXPopupBase() => IsVisible = false;
    /// <summary>
    /// Only closing raises events in this stub. The library's popup also raises Opening and Opened.
    /// </summary>
    void OnIsOpenChanged(bool open) {
        if(!open) {
            var e = new CancelEventArgs();
            Closing?.Invoke(this, e);
            if(e.Cancel) { IsOpen = true; return; }
        }
        IsVisible = open;
        if(!open) Closed?.Invoke(this, EventArgs.Empty);
    }
}

public partial class DXPopup : DXPopupBase {
    public static readonly BindableProperty
        CornerRadiusProperty = Bp.Create<DXPopup, CornerRadius>(nameof(CornerRadius)),
        AllowShadowProperty = Bp.Create<DXPopup, bool>(nameof(AllowShadow)),
        ShadowColorProperty = Bp.Create<DXPopup, Color>(nameof(ShadowColor)),
        AllowScrimProperty = Bp.Create<DXPopup, bool>(nameof(AllowScrim)),
        CloseOnScrimTapProperty = Bp.Create<DXPopup, bool>(nameof(CloseOnScrimTap)),
        HorizontalAlignmentProperty = Bp.Create<DXPopup, PopupHorizontalAlignment>(nameof(HorizontalAlignment)),
        VerticalAlignmentProperty = Bp.Create<DXPopup, PopupVerticalAlignment>(nameof(VerticalAlignment));
    public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    public bool AllowShadow { get => (bool)GetValue(AllowShadowProperty); set => SetValue(AllowShadowProperty, value); }
    public Color ShadowColor { get => (Color)GetValue(ShadowColorProperty); set => SetValue(ShadowColorProperty, value); }
    public bool AllowScrim { get => (bool)GetValue(AllowScrimProperty); set => SetValue(AllowScrimProperty, value); }
    public bool CloseOnScrimTap { get => (bool)GetValue(CloseOnScrimTapProperty); set => SetValue(CloseOnScrimTapProperty, value); }
    public PopupHorizontalAlignment HorizontalAlignment { get => (PopupHorizontalAlignment)GetValue(HorizontalAlignmentProperty); set => SetValue(HorizontalAlignmentProperty, value); }
    public PopupVerticalAlignment VerticalAlignment { get => (PopupVerticalAlignment)GetValue(VerticalAlignmentProperty); set => SetValue(VerticalAlignmentProperty, value); }
}
