// Stand-ins for the suite's grid column types that the grid's own files and the app name (number, date,
// time, check box, combo box, picker, auto-complete, multiline, image) and the affix text base that
// TextColumn derives from: each holds the settings its callers use and names its in-place editor.
using System;
using System.Collections;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Editors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.DataGrid {
    public abstract class AffixTextColumnBase : TextColumnBase {
        public static readonly BindableProperty PrefixProperty = BindableProperty.Create(nameof(Prefix), typeof(string), typeof(AffixTextColumnBase), null);
        public static readonly BindableProperty SuffixProperty = BindableProperty.Create(nameof(Suffix), typeof(string), typeof(AffixTextColumnBase), null);
        public string Prefix { get => (string)GetValue(PrefixProperty); set => SetValue(PrefixProperty, value); }
        public string Suffix { get => (string)GetValue(SuffixProperty); set => SetValue(SuffixProperty, value); }
        public double AffixIndent { get; set; } = 4;
        public double AffixFontSize { get; set; }
        internal double GetActualAffixFontSize() => AffixFontSize > 0 ? AffixFontSize : ActualAppearance.FontSize;
        internal FontAttributes GetActualAffixFontAttributes() => ActualAppearance.FontAttributes;
        internal string GetActualAffixFontFamily() => ActualAppearance.FontFamily;
        protected override void SubscribeEditorCore(VisualElement editableView, bool isAutoRow) {
            if(isAutoRow) ((TextEditBase)editableView).TextChanged += (s, e) => OnEditorValueChanged((VisualElement)s);
            else ((TextEditBase)editableView).TextChanged += OnValueChanged;
        }
        internal override object GetEditValue(VisualElement editableView) => ((TextEditBase)editableView).Text;
        internal override void UpdateEditableViewContent(VisualElement editableView, object value) => ((TextEditBase)editableView).Text = value?.ToString();
    }
    public class MultilineTextColumn : AffixTextColumnBase {
        protected override VisualElement CreateEditorCore(bool isAutoRow) => new TextEdit();
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
    public class AutoCompleteColumn : AffixTextColumnBase {
        protected override VisualElement CreateEditorCore(bool isAutoRow) => new TextEdit();
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
    public class NumberColumn : AffixTextColumnBase {
        protected override DataFilterCondition DefaultAutoFilterCondition => DataFilterCondition.Equals;
        protected override VisualElement CreateEditorCore(bool isAutoRow) => new NumericEdit();
        internal override object GetEditValue(VisualElement editableView) => ((NumericEdit)editableView).Value;
        internal override void UpdateEditableViewContent(VisualElement editableView, object value) => ((NumericEdit)editableView).Value = value == null ? null : Convert.ToDecimal(value);
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
    public class DateColumn : TextColumnBase {
        protected override DataFilterCondition DefaultAutoFilterCondition => DataFilterCondition.Equals;
        public DateColumn() { DisplayFormat = "d"; }
        protected override VisualElement CreateEditorCore(bool isAutoRow) => new DateEdit();
        protected override void SubscribeEditorCore(VisualElement editableView, bool isAutoRow) { }
        internal override object GetEditValue(VisualElement editableView) => ((DateEdit)editableView).Date;
        internal override void UpdateEditableViewContent(VisualElement editableView, object value) => ((DateEdit)editableView).Date = value as DateTime?;
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
    public class TimeColumn : TextColumnBase {
        protected override DataFilterCondition DefaultAutoFilterCondition => DataFilterCondition.Equals;
        public TimeColumn() { DisplayFormat = "t"; }
        protected override VisualElement CreateEditorCore(bool isAutoRow) => new TimeEdit();
        protected override void SubscribeEditorCore(VisualElement editableView, bool isAutoRow) { }
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
    public class PickerColumn : TextColumnBase {
        protected override DataFilterCondition DefaultAutoFilterCondition => DataFilterCondition.Equals;
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(PickerColumn), null);
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        protected override VisualElement CreateEditorCore(bool isAutoRow) => new ComboBoxEdit { ItemsSource = ItemsSource };
        protected override void SubscribeEditorCore(VisualElement editableView, bool isAutoRow) { }
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
    public class ComboBoxColumn : PickerColumn {
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
    public class CheckBoxColumn : GridColumn {
        protected override DataFilterCondition DefaultAutoFilterCondition => DataFilterCondition.Equals;
        public static readonly BindableProperty AllowIndeterminateInputProperty = BindableProperty.Create(nameof(AllowIndeterminateInput), typeof(bool), typeof(CheckBoxColumn), false);
        public CheckBoxColumn() { HorizontalContentAlignment = TextAlignment.Center; }
        public bool AllowIndeterminateInput { get => (bool)GetValue(AllowIndeterminateInputProperty); set => SetValue(AllowIndeterminateInputProperty, value); }
        protected override VisualElement CreateEditorCore(bool isAutoRow) => new CheckEdit { AllowIndeterminateInput = AllowIndeterminateInput };
        internal override object GetEditValue(VisualElement editableView) => ((CheckEdit)editableView).IsChecked;
        internal override void UpdateEditableViewContent(VisualElement editableView, object value) => ((CheckEdit)editableView).IsChecked = value as bool?;
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
    public class ImageColumn : GridColumn {
        protected override VisualElement CreateEditorCore(bool isAutoRow) => new Image();
        internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
    }
}
