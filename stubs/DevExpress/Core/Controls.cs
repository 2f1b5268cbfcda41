// Stand-in for the suite's core controls (DevExpress.Maui.Core): border, button, stack, wrap and
// scroll layouts and image, each on the nearest MAUI type, with the properties, events and
// commands the app sets.
using System;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace DevExpress.Maui.Core {
    public class DXBorder : DXContentPresenterBase {
    }

    public enum DXButtonType { Filled, Outlined, Flat, Text, Plain, ToolButton, Link }

    /// <summary>
    /// A tap (IButtonController.SendClicked) raises Clicked and runs Command with CommandParameter;
    /// the button is disabled while its command can't run, as a MAUI Button is.
    /// </summary>
    public class DXButtonBase : DXContentPresenterBase, IButtonController {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DXButtonBase),
            propertyChanged: (s, o, n) => ((DXButtonBase)s).OnCommandChanged((ICommand)o, (ICommand)n));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(DXButtonBase),
            propertyChanged: (s, _, _) => ((DXButtonBase)s).RefreshIsEnabledProperty());
        /// <summary>
        /// This stub only stores the disabled colors, so nothing recolors a disabled button. The
        /// library's button shows these colors while it is disabled.
        /// </summary>
        public static readonly BindableProperty DisabledTextColorProperty = BindableProperty.Create(nameof(DisabledTextColor), typeof(Color), typeof(DXButtonBase));
        public static readonly BindableProperty DisabledBackgroundColorProperty = BindableProperty.Create(nameof(DisabledBackgroundColor), typeof(Color), typeof(DXButtonBase));

        public event EventHandler Clicked;
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color DisabledTextColor { get => (Color)GetValue(DisabledTextColorProperty); set => SetValue(DisabledTextColorProperty, value); }
        public Color DisabledBackgroundColor { get => (Color)GetValue(DisabledBackgroundColorProperty); set => SetValue(DisabledBackgroundColorProperty, value); }

        protected override bool IsEnabledCore => base.IsEnabledCore && (Command?.CanExecute(CommandParameter) ?? true);

        public void SendClicked() {
            if(!IsEnabled) return;
            Clicked?.Invoke(this, EventArgs.Empty);
            if(Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        }
        void IButtonController.SendPressed() { }
        void IButtonController.SendReleased() { }

        void OnCommandChanged(ICommand oldCommand, ICommand newCommand) {
            if(oldCommand != null) oldCommand.CanExecuteChanged -= OnCanExecuteChanged;
            if(newCommand != null) newCommand.CanExecuteChanged += OnCanExecuteChanged;
            RefreshIsEnabledProperty();
        }
        void OnCanExecuteChanged(object sender, EventArgs e) => RefreshIsEnabledProperty();
    }

    public class DXButton : DXButtonBase {
        public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create(nameof(ButtonType), typeof(DXButtonType), typeof(DXButton), DXButtonType.Filled);
        public DXButtonType ButtonType { get => (DXButtonType)GetValue(ButtonTypeProperty); set => SetValue(ButtonTypeProperty, value); }
    }

    public class DXStackLayout : StackLayout {
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(DXStackLayout), 0d,
            propertyChanged: (s, _, n) => ((DXStackLayout)s).Spacing = (double)n);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(DXStackLayout));

        public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public enum LayoutItemAlignment { Start, Center, End, Stretch, SpaceBetween, SpaceAround, SpaceEvenly, Fill }

    /// <summary>
    /// Items flow along Orientation and wrap onto new lines; ItemAlignment places them on a line.
    /// </summary>
    public class DXWrapLayout : FlexLayout {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(DXWrapLayout), StackOrientation.Horizontal,
            propertyChanged: (s, _, n) => ((DXWrapLayout)s).Direction = (StackOrientation)n == StackOrientation.Horizontal ? FlexDirection.Row : FlexDirection.Column);
        public static readonly BindableProperty ItemAlignmentProperty = BindableProperty.Create(nameof(ItemAlignment), typeof(LayoutItemAlignment), typeof(DXWrapLayout), LayoutItemAlignment.Start,
            propertyChanged: (s, _, n) => ((DXWrapLayout)s).JustifyContent = (LayoutItemAlignment)n switch {
                LayoutItemAlignment.Center => FlexJustify.Center,
                LayoutItemAlignment.End => FlexJustify.End,
                LayoutItemAlignment.SpaceBetween => FlexJustify.SpaceBetween,
                LayoutItemAlignment.SpaceAround => FlexJustify.SpaceAround,
                LayoutItemAlignment.SpaceEvenly => FlexJustify.SpaceEvenly,
                _ => FlexJustify.Start
            });
        /// <summary>
        /// This stub only stores ItemSpacing and LineSpacing, so the flex layout ignores them and
        /// places items and lines with no gaps. The library's wrap layout spaces items and lines by
        /// these amounts.
        /// </summary>
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(DXWrapLayout), 0d);
        public static readonly BindableProperty LineSpacingProperty = BindableProperty.Create(nameof(LineSpacing), typeof(double), typeof(DXWrapLayout), 0d);

        public DXWrapLayout() {
            Wrap = FlexWrap.Wrap;
        }
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public LayoutItemAlignment ItemAlignment { get => (LayoutItemAlignment)GetValue(ItemAlignmentProperty); set => SetValue(ItemAlignmentProperty, value); }
        public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public double LineSpacing { get => (double)GetValue(LineSpacingProperty); set => SetValue(LineSpacingProperty, value); }
    }

    public class DXScrollView : ScrollView {
        /// <summary>
        /// Moves at once; with no platform view there is nothing to animate.
        /// </summary>
        public void ScrollTo(double x, double y, bool animated = true) => SetScrolledPosition(x, y);
    }

    public class DXImage : Image {
    }
}
