// The screen: the current page as text, and the elements that a command names.
// Generic over MAUI's base types and property names, so that any control derived from them prints and works.
using System.Collections;
using System.Reflection;
using System.Text;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Controls.Internals;

namespace PortalApp.Host
{
    sealed class Screen
    {
        static readonly string[] StateNames = { "Value", "Date", "Time", "IsChecked", "IsToggled", "SelectedItem" };
        const int MaxRows = 50;
        readonly AppHost host;

        public Page Page { get; }

        public Screen(AppHost host)
        {
            this.host = host;
            Page = host.Window.Navigation.ModalStack.LastOrDefault() ?? host.Window.Page;
            for (var inner = Inner(Page); inner != null && inner != Page; inner = Inner(Page))
                Page = inner;
        }

        internal static Page Inner(Page page) => page switch
        {
            Shell s => s.CurrentPage,
            NavigationPage n => n.CurrentPage,
            FlyoutPage f => f.Detail,
            TabbedPage t => t.CurrentPage,
            _ => null,
        };

        public string Print()
        {
            var text = new StringBuilder();
            var shell = Shell.Current;
            var numbers = Numbers();
            text.AppendLine($"== {Page?.GetType().Name} \"{Page?.Title}\"{(shell?.CurrentState != null ? " at " + shell.CurrentState.Location : "")}");
            Print(text, Page, numbers);
            if (Page?.ToolbarItems.Count > 0)
                text.AppendLine($"toolbar: [{string.Join(" [", Page.ToolbarItems.Select(t => (string.IsNullOrEmpty(t.Text) ? Image(t) : t.Text) + "]" + Number(numbers, t)))}");
            if (FlyoutView != null)
                Print(text.AppendLine("flyout:"), FlyoutView, numbers);
            else if (FlyoutItems().Any())
                text.AppendLine("flyout: " + string.Join(" | ", FlyoutItems().Select(Title)));
            foreach (var alert in host.Alerts())
                text.AppendLine(alert);
            return text.ToString();
        }

        // Each visible element under root with its type, x:Name, text and value; a list's or grid's items as rows.
        static void Print(StringBuilder text, Element root, Dictionary<Element, int> numbers)
        {
            foreach (var e in Visible(root))
            {
                var name = string.IsNullOrEmpty(e.StyleId) ? "" : " #" + e.StyleId;
                var value = Value(e, Number(numbers, e));
                var items = Items(e)?.ToList();
                if (name == "" && value == null && items == null && Prop(e, "IsOpen") == null && ((IVisualTreeElement)e).GetVisualChildren().Count > 0)
                    continue; // a plain container: its children tell
                var open = Prop(e, "IsOpen")?.GetValue(e) is true ? " (open)" : "";
                var disabled = Enabled(e) ? "" : " (disabled)";
                text.AppendLine($"{e.GetType().Name}{name}{(value == null ? "" : " " + value)}{open}{disabled}");
                if (items == null)
                    continue;
                if (Columns(e) is { } columns)
                    text.AppendLine("  | " + string.Join(" | ", columns.Select(c => Header(e, c))));
                var selected = Prop(e, "SelectedItem")?.GetValue(e);
                foreach (var item in items.Take(MaxRows))
                    text.AppendLine($"  {(Equals(item, selected) ? "*" : "-")} {Display(e, item)}");
                if (items.Count > MaxRows)
                    text.AppendLine($"  ... {items.Count - MaxRows} more");
            }
        }

        // An element by x:Name, else a visible element showing that text (one that takes a command first), label,
        // placeholder or image file, on the page or in the flyout; "TEXT#N" is the Nth of several showing that text.
        public Element Find(string target)
        {
            var shown = Shown();
            return (Page == null ? null : NameScope.GetNameScope(Page)?.FindByName(target) as Element)
                ?? shown.FirstOrDefault(e => e.StyleId == target)
                ?? shown.Where(e => TextOf(e) == target).OrderBy(e => Prop(e, "Command") == null).FirstOrDefault()
                ?? shown.FirstOrDefault(e => Label(e) == target || Placeholder(e) == target)
                ?? shown.Where(e => ShowsImage(e, target)).OrderBy(e => Prop(e, "Command") == null).FirstOrDefault()
                ?? (target.LastIndexOf('#') is var at and > 0 && int.TryParse(target[(at + 1)..], out var n)
                    ? Numbers().FirstOrDefault(p => p.Value == n && TextOf(p.Key) == target[..at]).Key : null);
        }

        // The elements that show the same text as another (not a button's own label), each with its place among them
        // (printed "TEXT"#N), in the order printed: the page's, the toolbar's, the flyout's.
        Dictionary<Element, int> Numbers() =>
            Visible(Page).Concat(Page?.ToolbarItems ?? Enumerable.Empty<Element>()).Concat(Visible(FlyoutView))
                .Where(e => TextOf(e) is { Length: > 0 } text && (e.Parent == null || TextOf(e.Parent) != text)).GroupBy(TextOf).Where(g => g.Count() > 1)
                .SelectMany(g => g.Select((e, i) => (e, i + 1))).ToDictionary(p => p.e, p => p.Item2);

        static string Number(Dictionary<Element, int> numbers, Element e) => numbers.TryGetValue(e, out var n) ? "#" + n : "";

        // The element a command line starts with, and the rest of the line: the longest name that the line starts
        // with ("Skid Number 12"), else its first word as Find takes it.
        public (Element, string) FindLead(string line)
        {
            var parts = line.Split(' ', 2);
            var (match, name) = Shown().SelectMany(e => Names(e).Select(name => (e, name)))
                .Where(p => line == p.name || line.StartsWith(p.name + " ")).OrderByDescending(p => p.name.Length).FirstOrDefault();
            if ((match == null || name.Length <= parts[0].Length) && Find(parts[0]) is { } element)
                return (element, parts.Length > 1 ? parts[1] : "");
            return match != null ? (match, line[Math.Min(line.Length, name.Length + 1)..]) : throw new ArgumentException($"no element \"{parts[0]}\"");
        }

        // The names an editor goes by: its label or placeholder; having neither, the Label just before it in its
        // layout, with or without its colon ("Inspected By:").
        static IEnumerable<string> Names(Element e)
        {
            if ((Label(e) ?? Placeholder(e)) is { } name)
                return new[] { name };
            if (new[] { "LabelText", "Placeholder", "PlaceholderText" }.Any(p => Prop(e, p) != null) && e.Parent is IVisualTreeElement layout
                && layout.GetVisualChildren().TakeWhile(c => c != e).LastOrDefault() is Label { Text.Length: > 0 } before)
                return new[] { before.Text, before.Text.TrimEnd(':') }.Distinct();
            return Enumerable.Empty<string>();
        }

        // The visible elements on the page and in the flyout, an open popup's first: it lies over the page.
        List<Element> Shown()
        {
            var shown = Visible(Page).Concat(Visible(FlyoutView)).ToList();
            var popups = shown.Where(e => Prop(e, "IsOpen")?.GetValue(e) is true).SelectMany(Visible).ToList();
            return popups.Concat(shown.Except(popups)).ToList();
        }

        // A grid's row and column that "ROW@COLUMN" names (the column by field name or caption, or by a text its template cell shows).
        public (DataGridView, object, string) FindCell(string target) =>
            target.LastIndexOf('@') is var at and > 0 && FindGridRow(target[..at]) is ({ } grid, var item) ? (grid, item, target[(at + 1)..]) : default;

        // A view showing that text in a visible grid's column header template, made for it.
        public Element FindInHeader(string target) =>
            Visible(Page).OfType<DataGridView>().SelectMany(g => g.VisibleColumns.Select(c => Template(g, c, null)))
                .Select(view => FindIn(view, target)).FirstOrDefault(e => e != null);

        // Whether a touch reaches it: neither it nor a parent is disabled.
        internal static bool Enabled(Element e)
        {
            for (; e != null; e = e.Parent)
                if (e is VisualElement { IsEnabled: false })
                    return false;
            return true;
        }

        // An element under root named or showing that text or image.
        internal static Element FindIn(Element root, string target) =>
            Visible(root).FirstOrDefault(e => e.StyleId == target || TextOf(e) == target || ShowsImage(e, target));

        // A grid column's template view as the grid makes it: a cell's for the row's item (its CellData bound), else the header's (the column bound).
        internal static View Template(DataGridView grid, GridColumn column, object item)
        {
            var template = item == null ? column.ActualHeaderContentTemplate : (column as TemplateColumn)?.DisplayTemplate;
            object context = item == null ? column : grid.UpdateOrCreateCellDataRowHandle(grid.GetRowHandleByVisibleIndex(RowIndex(grid, item)), column.FieldName, null);
            if ((template is DataTemplateSelector selector ? selector.SelectTemplate(context, grid) : template)?.CreateContent() is not View view)
                return null;
            view.BindingContext = context;
            view.Parent = grid;
            return view;
        }

        // A grid row's visible index.
        internal static int RowIndex(DataGridView grid, object item) =>
            Enumerable.Range(0, grid.VisibleRowCount).First(i => Equals(grid.GetRowItem(grid.GetRowHandleByVisibleIndex(i)), item));

        // A visible list and its row showing that text.
        public (Element, object) FindRow(string target) => FindRow(Visible(Page).Where(e => Items(e) != null), target);

        // A visible grid and its row showing that text.
        public (DataGridView, object) FindGridRow(string target) =>
            FindRow(Visible(Page).OfType<DataGridView>(), target) is (DataGridView grid, var item) ? (grid, item) : default;

        static (Element, object) FindRow(IEnumerable<Element> lists, string target) =>
            lists.SelectMany(e => Items(e).Where(i => Shows(e, i, target)).Select(i => (e, i))).FirstOrDefault();

        // A row shows the text as its whole display, its first column, or one of its values.
        internal static bool Shows(Element e, object item, string text) =>
            Display(e, item) is { } shown && (shown == text || shown.StartsWith(text + " | ")) || item?.ToString() == text
            || item != null && item.GetType().GetProperties().Any(p => p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0 && p.GetValue(item) as string == text);

        // A toolbar item or a Shell flyout item showing that text.
        public Element FindMenuOrFlyout(string target) =>
            Page?.ToolbarItems.FirstOrDefault(t => t.Text == target || ShowsImage(t, target)) ?? FlyoutItems().FirstOrDefault(e => Title(e) == target);

        // The flyout, when enabled for the page shown (its own setting, else its parents', else the Shell's): its own view, else its items.
        static View FlyoutView => FlyoutEnabled(Shell.Current) ? ((IShellController)Shell.Current).FlyoutContent : null;

        static bool FlyoutEnabled(Shell shell)
        {
            for (Element e = shell?.CurrentPage; e != null && e != shell; e = e.Parent)
                if (e.IsSet(Shell.FlyoutBehaviorProperty))
                    return Shell.GetFlyoutBehavior(e) != FlyoutBehavior.Disabled;
            return shell is { FlyoutBehavior: not FlyoutBehavior.Disabled };
        }

        static IEnumerable<Element> FlyoutItems() =>
            FlyoutEnabled(Shell.Current) && FlyoutView == null
                ? ((IShellController)Shell.Current).GenerateFlyoutGrouping().SelectMany(g => g)
                : Enumerable.Empty<Element>();

        static string Title(Element e) => e is BaseShellItem item ? item.Title : (e as MenuItem)?.Text;

        // The visible elements under root, in order; a closed popup (Content with IsOpen false) is not visible; a list's items print as rows instead.
        internal static IEnumerable<Element> Visible(Element root)
        {
            if (root == null || root is VisualElement { IsVisible: false } || Prop(root, "IsOpen")?.GetValue(root) is false && Prop(root, "Content") != null)
                yield break;
            yield return root;
            if (Items(root) != null)
                yield break;
            foreach (var child in ((IVisualTreeElement)root).GetVisualChildren().OfType<Element>())
                foreach (var e in Visible(child))
                    yield return e;
        }

        static string TextOf(Element e) =>
            new[] { "Text", "FormattedText", "Content", "Label" }.Select(name => Prop(e, name)?.GetValue(e))
                .FirstOrDefault(v => v is string or FormattedString)?.ToString();

        // An editor's label, shown beside its box, and its placeholder, shown in the empty box.
        static string Label(Element e) => Prop(e, "LabelText")?.GetValue(e) as string is { Length: > 0 } label ? label : null;

        static string Placeholder(Element e) => (Prop(e, "Placeholder") ?? Prop(e, "PlaceholderText"))?.GetValue(e) as string is { Length: > 0 } text ? text : null;

        // The file of the image an image button, image or icon shows.
        static string Image(Element e) =>
            new[] { "Source", "ImageSource", "IconImageSource" }.Select(name => Prop(e, name)?.GetValue(e)).OfType<FileImageSource>().FirstOrDefault()?.File;

        internal static bool ShowsImage(Element e, string file) => Image(e) is { } image && (image == file || Path.GetFileNameWithoutExtension(image) == file);

        // Its text in quotes, then its value or state, else its placeholder.
        static string Value(Element e, string number)
        {
            var parts = new List<string>();
            if (TextOf(e) is { } text)
                parts.Add($"\"{text}\"{number}");
            if (StateNames.Select(name => (name, value: Prop(e, name)?.GetValue(e))).FirstOrDefault(p => p.value != null) is { name: { } name } state)
                parts.Add($"{name}={Display(e, state.value)}");
            if (Label(e) is { } label)
                parts.Insert(0, $"[{label}]");
            if (parts.Count == 0 && Placeholder(e) is { } placeholder)
                parts.Add($"Placeholder=\"{placeholder}\"");
            if (parts.Count == 0 && Image(e) is { } image)
                parts.Add($"Image=\"{image}\"");
            return parts.Count > 0 ? string.Join(" ", parts) : null;
        }

        internal static IEnumerable<object> Items(Element e) => (Prop(e, "ItemsSource")?.GetValue(e) as IEnumerable)?.Cast<object>();

        // The columns shown: each with a field name, and a grid's template columns, headed by their header template's texts.
        static List<object> Columns(Element e)
        {
            var columns = (e is DataGridView grid ? grid.VisibleColumns : Prop(e, "Columns")?.GetValue(e) as IEnumerable)?.Cast<object>()
                .Where(c => !string.IsNullOrEmpty(FieldName(c)) || c is TemplateColumn).ToList();
            return columns?.Count > 0 ? columns : null;
        }

        static string FieldName(object column) => Prop(column, "FieldName")?.GetValue(column) as string;

        static string Header(Element e, object column) =>
            FieldName(column) is { Length: > 0 } field ? field : Template((DataGridView)e, (GridColumn)column, null) is { } view ? Texts(view) : ((GridColumn)column).Caption;

        // A cell: its field's value, or the texts its template shows.
        static object Cell(Element e, object column, object item) =>
            FieldName(column) is { Length: > 0 } field ? Prop(item, field)?.GetValue(item) : Texts(Template((DataGridView)e, (GridColumn)column, item));

        // The texts and images a template's view shows, each in brackets (a button's text once, not again as its label's).
        static string Texts(View view) =>
            view == null ? "" : string.Join(" ", Visible(view).Select(v => (v, text: TextOf(v) ?? Image(v)))
                .Where(p => !string.IsNullOrEmpty(p.text) && (p.v.Parent == null || TextOf(p.v.Parent) != p.text)).Select(p => $"[{p.text}]"));

        // An item as its control shows it: the grid's columns, the display member, else its text.
        internal static string Display(Element e, object item)
        {
            if (item == null || item is string)
                return item as string ?? "";
            if (Columns(e) is { } columns)
                return string.Join(" | ", columns.Select(c => Cell(e, c, item)));
            var member = Prop(e, "DisplayMember")?.GetValue(e) as string ?? ((e as Picker)?.ItemDisplayBinding as Binding)?.Path;
            if (!string.IsNullOrEmpty(member) && Prop(item, member) is { } property)
                return property.GetValue(item)?.ToString();
            var text = item.ToString();
            if (text != item.GetType().ToString())
                return text;
            return string.Join(", ", item.GetType().GetProperties()
                .Where(p => p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(decimal) || p.PropertyType == typeof(DateTime)))
                .Select(p => $"{p.Name}={p.GetValue(item)}"));
        }

        // A property by name; a control that hides a base property with its own ('new') finds its own first.
        internal static PropertyInfo Prop(object o, string name) =>
            o.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
    }
}
