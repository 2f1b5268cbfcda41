// Stand-in for the suite's view base classes (DevExpress.Maui.Core): DXViewBase is a MAUI layout
// whose visual children and measure/arrange its subclasses supply, through DXViewBaseCore, the type
// its handler takes; DXContentPresenterBase shows a Content (a view, a template's view, or text in a
// label); DXElementBase is a non-visual element.
using System;
using System.Collections.ObjectModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace DevExpress.Maui.Core {
    /// <summary>
    /// What the suite's views' handler sees of them.
    /// </summary>
    public abstract class DXViewBaseCore : Layout {
    }

    public class DXViewBase : DXViewBaseCore {
        /// <summary>
        /// This stub only stores BorderColor, BorderThickness and CornerRadius, so no border is
        /// drawn and no corner is rounded. The library's views draw their border with these values.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(DXViewBase));
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(DXViewBase));
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(DXViewBase));

        bool ctorDone;

        public DXViewBase() {
            VisualChildrenCore = new ChildCollection<VisualElement>(v => Add(v), v => Remove(v));
            LogicalChildrenCore = new ChildCollection<Element>(AddLogicalChild, e => RemoveLogicalChild(e));
            EnsureCtor();
            OnAfterCtor();
        }

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        [System.ComponentModel.TypeConverter(typeof(PixelThicknessConverter))]
        public Thickness BorderThickness { get => (Thickness)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

        protected internal ObservableCollection<VisualElement> VisualChildrenCore { get; }
        protected internal ObservableCollection<Element> LogicalChildrenCore { get; }

        /// <summary>
        /// Runs OnBeforeCtor once, at the first call, so a property callback raised while the base
        /// constructor runs already sees the parts it builds.
        /// </summary>
        protected void EnsureCtor() {
            if(ctorDone) return;
            ctorDone = true;
            OnBeforeCtor();
        }
        protected virtual void OnBeforeCtor() { }
        protected virtual void OnAfterCtor() { }

        protected void InvalidateMeasure(bool force) => InvalidateMeasure();

        protected virtual Size MeasureCore(Size constraint) {
            Size result = Size.Zero;
            foreach(var child in VisualChildrenCore)
                if(child is View v) {
                    var s = MeasureChild(v, constraint);
                    result = new Size(Math.Max(result.Width, s.Width), Math.Max(result.Height, s.Height));
                }
            return result;
        }
        protected virtual void ArrangeCore(Rect bounds) {
            foreach(var child in VisualChildrenCore)
                if(child is View v) ArrangeChild(v, bounds);
        }
        protected Size MeasureChild(View child, Size constraint) => ((IView)child).Measure(constraint.Width, constraint.Height);
        protected void ArrangeChild(View child, Rect bounds) => ((IView)child).Arrange(bounds);

        protected override ILayoutManager CreateLayoutManager() => new LayoutManager(this);

        sealed class LayoutManager : ILayoutManager {
            readonly DXViewBase owner;
            public LayoutManager(DXViewBase owner) => this.owner = owner;
            public Size Measure(double widthConstraint, double heightConstraint) {
                var p = owner.Padding;
                var s = owner.MeasureCore(new Size(Math.Max(0, widthConstraint - p.HorizontalThickness), Math.Max(0, heightConstraint - p.VerticalThickness)));
                return new Size(s.Width + p.HorizontalThickness, s.Height + p.VerticalThickness);
            }
            public Size ArrangeChildren(Rect bounds) {
                owner.ArrangeCore(bounds.Inflate(-owner.Padding.Left, -owner.Padding.Top));
                return bounds.Size;
            }
        }

        /// <summary>
        /// Mirrors its items into the owner's layout children or logical children.
        /// </summary>
        sealed class ChildCollection<T> : ObservableCollection<T> {
            readonly Action<T> added, removed;
            public ChildCollection(Action<T> added, Action<T> removed) { this.added = added; this.removed = removed; }
            protected override void InsertItem(int index, T item) { base.InsertItem(index, item); added(item); }
            protected override void RemoveItem(int index) { removed(this[index]); base.RemoveItem(index); }
            protected override void SetItem(int index, T item) { removed(this[index]); base.SetItem(index, item); added(item); }
            protected override void ClearItems() { foreach(var item in this) removed(item); base.ClearItems(); }
        }
    }

    public class DXContentPresenterBase : DXViewBase {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(DXContentPresenterBase),
            propertyChanged: (s, _, _) => ((DXContentPresenterBase)s).UpdateContent());
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(DXContentPresenterBase),
            propertyChanged: (s, _, _) => ((DXContentPresenterBase)s).UpdateContent());
        public static readonly BindableProperty ContentTemplateSelectorProperty = BindableProperty.Create(nameof(ContentTemplateSelector), typeof(DataTemplateSelector), typeof(DXContentPresenterBase),
            propertyChanged: (s, _, _) => ((DXContentPresenterBase)s).UpdateContent());
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DXContentPresenterBase));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DXContentPresenterBase), 14d);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(DXContentPresenterBase));
        public static readonly BindableProperty HorizontalContentAlignmentProperty = BindableProperty.Create(nameof(HorizontalContentAlignment), typeof(LayoutAlignment), typeof(DXContentPresenterBase), LayoutAlignment.Center);
        public static readonly BindableProperty VerticalContentAlignmentProperty = BindableProperty.Create(nameof(VerticalContentAlignment), typeof(LayoutAlignment), typeof(DXContentPresenterBase), LayoutAlignment.Center);

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public DataTemplateSelector ContentTemplateSelector { get => (DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); set => SetValue(ContentTemplateSelectorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [System.ComponentModel.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public LayoutAlignment HorizontalContentAlignment { get => (LayoutAlignment)GetValue(HorizontalContentAlignmentProperty); set => SetValue(HorizontalContentAlignmentProperty, value); }
        public LayoutAlignment VerticalContentAlignment { get => (LayoutAlignment)GetValue(VerticalContentAlignmentProperty); set => SetValue(VerticalContentAlignmentProperty, value); }

        protected internal ContentConnector ContentConnector { get; } = new ContentConnector();

        /// <summary>
        /// A view is shown as it is; other content goes through the template (or its selector), or
        /// else is shown as text in a label that takes the presenter's text settings.
        /// </summary>
        void UpdateContent() {
            if(ContentConnector.ActualView != null) VisualChildrenCore.Remove(ContentConnector.ActualView);
            var content = Content;
            var template = ContentTemplateSelector?.SelectTemplate(content, this) ?? ContentTemplate;
            View view = content as View;
            if(view == null && template != null && content != null) {
                view = template.CreateContent() as View;
                if(view != null) view.BindingContext = content;
            } else if(view == null && content != null) {
                var label = new Label { Text = content.ToString() };
                label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
                label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
                label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(FontAttributes), source: this));
                label.SetBinding(View.HorizontalOptionsProperty, new Binding(nameof(HorizontalContentAlignment), source: this, converter: AlignmentToOptions.Instance));
                label.SetBinding(View.VerticalOptionsProperty, new Binding(nameof(VerticalContentAlignment), source: this, converter: AlignmentToOptions.Instance));
                view = label;
            }
            ContentConnector.ActualView = view;
            if(view != null) VisualChildrenCore.Add(view);
        }

        sealed class AlignmentToOptions : IValueConverter {
            public static readonly AlignmentToOptions Instance = new();
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => new LayoutOptions((LayoutAlignment)value, false);
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Reads a thickness as MAUI does, also with a "px" unit after its numbers (".5px").
    /// </summary>
    public class PixelThicknessConverter : Microsoft.Maui.Converters.ThicknessTypeConverter {
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) =>
            base.ConvertFrom(context, culture, value is string s ? s.Replace("px", "") : value);
    }

    /// <summary>
    /// The view that currently shows a presenter's Content.
    /// </summary>
    public class ContentConnector {
        public View ActualView { get; internal set; }
    }
}

namespace DevExpress.Maui.Core.UI {
    public class DXElementBase : Element {
        bool ctorDone;
        public DXElementBase() {
            EnsureCtor();
        }
        protected void EnsureCtor() {
            if(ctorDone) return;
            ctorDone = true;
            OnBeforeCtor();
        }
        protected virtual void OnBeforeCtor() { }
    }
}
