using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using GridFixedStyle = DevExpress.Maui.DataGrid.FixedStyle;
#if ANDROID
using native = global::Android.Graphics.Drawables.Drawable;
#endif
namespace DevExpress.Maui.DataGrid.Internal {
    public class BestFitCalculator {
        HeaderTextFakeDisplayView headerTextView;
        HeaderTemplateFakeDisplayView headerTemplateView;
        TextFakeDisplayView textView;
        ComplexTextFakeDisplayView complexTextView;
        MultilineTextFakeDisplayView multilineTextView;
        CheckBoxFakeDisplayView checkBoxView;
        ImageFakeDisplayView imageView;
        TemplateFakeDisplayView templateView;
        HeaderTextFakeDisplayView HeaderTextFakeDisplayView => headerTextView ??= new HeaderTextFakeDisplayView();
        HeaderTemplateFakeDisplayView HeaderTemplateFakeDisplayView => headerTemplateView ??= new HeaderTemplateFakeDisplayView();
        TextFakeDisplayView TextFakeDisplayView => textView ??= new TextFakeDisplayView();
        ComplexTextFakeDisplayView ComplexTextFakeDisplayView => complexTextView ??= new ComplexTextFakeDisplayView();
        MultilineTextFakeDisplayView MultilineTextFakeDisplayView => multilineTextView ??= new MultilineTextFakeDisplayView();
        CheckBoxFakeDisplayView CheckBoxFakeDisplayView => checkBoxView ??= new CheckBoxFakeDisplayView();
        ImageFakeDisplayView ImageFakeDisplayView => imageView ??= new ImageFakeDisplayView();
        TemplateFakeDisplayView TemplateFakeDisplayView => templateView ??= new TemplateFakeDisplayView();
        DataGridView Grid { get; }
        Font Font { get; set; } = Font.Default;
        public BestFitCalculator(DataGridView dataGrid) {
            Grid = dataGrid;
        }
        public async Task CalcAsync(GridColumn column, bool waitImageLoading) {
            if(!Grid.AutoBestFitColumns)
                return;
            bool hasSpans = false;
            if(Grid.AdvancedColumnLayout?.ColumnDefinitions != null)
                hasSpans = Grid.AdvancedColumnLayout.ColumnDefinitions.Any(x => x.Width.IsAuto);
            else
                hasSpans = Grid.VisibleColumns.Any(x => x.ActualWidth.IsAuto && x.ColumnSpan > 1);
            if(hasSpans) {
                DiagnosticsHelper.ThrowWarning("AutoBestFitColumns mode cannot be enabled when DataGridView.AdvancedColumnLayout is specified.");
                return;
            }
            if(column == null) {
                var tasks = new List<Task>();
                for(int i = 0; i < Grid.VisibleColumns.Count; i++)
                    tasks.Add(CalcForColumnAsync(Grid.VisibleColumns[i]));
                if(waitImageLoading) {
                    await Task.WhenAll(tasks);
                    Grid.GridView?.UpdateColumnLayout();
                }
                else {
                    if(tasks.All(x => x.IsCompleted))
                        Grid.GridView?.UpdateColumnLayout();
                    else if(tasks.Any(x => !x.IsCompleted)) {
                        Grid.GridView?.UpdateColumnLayout();
                        await Task.WhenAll(tasks);
                        Grid.GridView?.UpdateColumnLayout();
                    }
                }
                return;
            }
            await CalcForColumnAsync(column);
            Grid.GridView?.UpdateColumnLayout();
        }
        async Task CalcForColumnAsync(GridColumn column) {
            double bestWidth = column.ActualWidth.Value;
            if(column.ActualWidth.IsAuto) {
                double heightConstraint = Grid.RowHeight < 0 ? double.PositiveInfinity : Grid.RowHeight;
                double headerWidth = MeasureColumnHeader(column);
                if(column.ActualBestFitMode != BestFitMode.Header) {
                    column.BestFitWidth = headerWidth;
                    if(column is ImageColumn imageColumn)
                        bestWidth = await MeasureImageColumnAsync(imageColumn, heightConstraint);
                    else if(column is TemplateColumn tempColumn)
                        bestWidth = tempColumn.DisplayTemplate == null ? MeasureTextColumn(tempColumn, heightConstraint) : MeasureColumn(tempColumn, heightConstraint);
                    else if(column is TextColumnBase textColumn)
                        bestWidth = MeasureTextColumn(textColumn, heightConstraint);
                    else
                        bestWidth = MeasureColumn(column, heightConstraint);
                }
                bestWidth = Math.Max(bestWidth, headerWidth);
            }
            column.BestFitWidth = bestWidth;
        }
        FakeDisplayView GetFakeView(GridColumn column) {
            return column switch {
                TextColumn => ComplexTextFakeDisplayView,
                MultilineTextColumn => MultilineTextFakeDisplayView,
                PickerColumn or AutoCompleteColumn or NumberColumn or DateColumn or TimeColumn => TextFakeDisplayView,
                CheckBoxColumn => CheckBoxFakeDisplayView,
                ImageColumn => ImageFakeDisplayView,
                TemplateColumn when ((TemplateColumn)column).DisplayTemplate != null => TemplateFakeDisplayView,
                TemplateColumn => TextFakeDisplayView,
                _ => null
            };
        }
        double MeasureColumnHeader(GridColumn column) {
            if(column.ActualBestFitMode != BestFitMode.Data && Grid.IsColumnHeaderVisible) {
                FakeDisplayView headerView = column.ActualHeaderContentTemplate != null ? HeaderTemplateFakeDisplayView : HeaderTextFakeDisplayView;
                headerView.Update(column, int.MinValue);
                double result = headerView.Measure(column.ActualBestFitMaxWidth, Grid.IsSet(DataGridView.ColumnHeaderHeightProperty) ? Grid.ColumnHeaderHeight : double.PositiveInfinity);
                headerView.Clear();
                return result;
            }
            return 0;
        }
        double MeasureText(TextColumnBase column, int rowHandle) {
            string text = Grid.GetCellDisplayText(rowHandle, column);
            if(string.IsNullOrEmpty(text))
                return 0;
            if(column.ActualBestFitMeasureMode == BestFitMeasureMode.Content)
                return text.Length;
            CustomCellAppearanceEventArgs customCellAppearance = Grid.RaiseCustomCellAppearanceForRowHandle(rowHandle, column);
            Font font = Font.OfSize(customCellAppearance.FontFamily, customCellAppearance.FontSize).WithAttributes(customCellAppearance.FontAttributes);
            return MeasureTextHelper.MeasureText(text, font, Grid);
        }
        double MeasureTextColumn(TextColumnBase column, double heightConstraint) {
            int visibleRowsCount = 0;
            int rowHandle = int.MinValue;
            double bestWidth = double.MinValue;
            int visibleIndex = Grid.TopRowVisibleIndex;
            while(visibleRowsCount < column.ActualBestFitItemsCount && visibleIndex < Grid.VisibleRowCount) {
                int index = Grid.GetRowHandleByVisibleIndex(visibleIndex);
                visibleIndex++;
                if(index < 0)
                    continue;
                double width = MeasureText(column, index);
                if(width > bestWidth) {
                    bestWidth = width;
                    rowHandle = index;
                }
                visibleRowsCount++;
            }
            if(rowHandle == int.MinValue)
                return 0;
            FakeDisplayView textView = GetFakeView(column);
            textView.Update(column, rowHandle);
            double result = textView.Measure(column.ActualBestFitMaxWidth, heightConstraint);
            textView.Clear();
            return result;
        }
        async Task<double> MeasureImageColumnAsync(ImageColumn column, double heightConstraint) {
            int visibleRowsCount = 0;
            double bestWidth = 0;
            int visibleIndex = Grid.TopRowVisibleIndex;
            Task<native>[] nativeImageTasks = null;
            native[] nativeImages = null;
            while(visibleRowsCount < column.ActualBestFitItemsCount && visibleIndex < Grid.VisibleRowCount) {
                int index = Grid.GetRowHandleByVisibleIndex(visibleIndex);
                visibleIndex++;
                if(index < 0)
                    continue;
                object value = Grid.GetCellValue(index, column);
                if(value is ImageSource imageSource) {
                    nativeImageTasks ??= new Task<native>[column.ActualBestFitItemsCount];
                    nativeImageTasks[visibleRowsCount] = ImageConverter.ToPlatformImageAsync(imageSource);
                }
                else if(value is byte[] bytes) {
                    nativeImages ??= new native[column.ActualBestFitItemsCount];
                    nativeImages[visibleRowsCount] = DevExpress.Maui.DataGrid.Android.Internal.ValueConverter.ConvertToNative(bytes) as native;
                }
                visibleRowsCount++;
            }
            if(nativeImages == null && nativeImageTasks != null)
                nativeImages = await Task.WhenAll(nativeImageTasks.Where(x => x != null));
            native firstNotEmptyNativeImage = nativeImages?.Where(x => x != null && !x.IsDisposed()).MaxBy(x => ((global::Android.Graphics.Drawables.BitmapDrawable)x).Bitmap.Width);
            var imageView = ImageFakeDisplayView;
            imageView.Update(column, 0);
            imageView.SetPlatformImage(firstNotEmptyNativeImage);
            bestWidth = Math.Max(bestWidth, imageView.Measure(column.ActualBestFitMaxWidth, heightConstraint));
            imageView.Clear();
            return bestWidth;
        }
        double MeasureColumn(GridColumn column, double heightConstraint) {
            int visibleRowsCount = 0;
            double bestWidth = 0;
            int visibleIndex = Grid.TopRowVisibleIndex;
            FakeDisplayView fakeView = GetFakeView(column);
            while(visibleRowsCount < column.ActualBestFitItemsCount && visibleIndex < Grid.VisibleRowCount) {
                int index = Grid.GetRowHandleByVisibleIndex(visibleIndex);
                visibleIndex++;
                if(index < 0)
                    continue;
                fakeView.Update(column, index);
                bestWidth = Math.Max(bestWidth, fakeView.Measure(column.ActualBestFitMaxWidth, heightConstraint));
                visibleRowsCount++;
            }
            fakeView.Clear();
            return bestWidth;
        }
    }
    public abstract class FakeDisplayView {
        private Grid container = new Grid();
        View content;
        protected View Content => content;
        double separatorsWidth;
        protected FakeDisplayView(View view) {
            SetView(view);
        }
        public void Update(GridColumn column, int rowHandle) {
            ViewHelper.ToHandler(container);
            var appearance = column.Parent.ActualAppearance;
            separatorsWidth = CalcAdditionalSize(column) + appearance.VerticalLineThickness +
                (column.FixedStyle == GridFixedStyle.None ? 0 : appearance.FixedColumnSeparatorThickness);
            container.Padding = CalcPadding(column);
            UpdateCore(column, rowHandle);
        }
        public virtual double Measure(double widthConstraint, double heightConstraint) {
            var result = ((IView)container).Measure(widthConstraint, heightConstraint).Width + separatorsWidth;
            return Math.Min(widthConstraint, result);
        }
        public virtual void Clear() { }
        protected abstract void UpdateCore(GridColumn column, int rowHandle);
        protected virtual double CalcAdditionalSize(GridColumn column) => 0;
        protected virtual Thickness CalcPadding(GridColumn column) => column.ActualAppearance.Padding;
        protected void SetView(View view) {
            content = view;
            container.Clear();
            if(view != null)
                container.Children.Add(view);
        }
    }
    public abstract class TextFakeDisplayViewBase : FakeDisplayView {
        protected TextFakeDisplayViewBase(View view) : base(view) { }
        protected abstract Label Label { get; }
        public override double Measure(double widthConstraint, double heightConstraint) {
            return Math.Ceiling(base.Measure(widthConstraint, heightConstraint));
        }
        protected override void UpdateCore(GridColumn column, int rowHandle) {
            CustomCellAppearanceEventArgs appearance = column.Parent.RaiseCustomCellAppearanceForRowHandle(rowHandle, column);
            Label.Text = column.Parent.GetCellDisplayText(rowHandle, column);
            Label.FontSize = appearance.FontSize;
            Label.FontAttributes = appearance.FontAttributes;
            Label.FontFamily = appearance.FontFamily;
            Label.TextDecorations = appearance.TextDecorations;
        }
    }
    public class TextFakeDisplayView : TextFakeDisplayViewBase {
        public TextFakeDisplayView() : base(new Label()) {
            Label.LineBreakMode = LineBreakMode.NoWrap;
        }
        protected override Label Label => (Label)Content;
    }
}
