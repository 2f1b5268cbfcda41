// The screen: the current page as text, and the elements that a command names.
// Generic over MAUI's base types and property names, so that any control derived from them prints and works.
using System.Collections;
using System.Reflection;
using System.Text;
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
            text.AppendLine($"== {Page?.GetType().Name} \"{Page?.Title}\"{(shell?.CurrentState != null ? " at " + shell.CurrentState.Location : "")}");
            Print(text, Page);
            if (Page?.ToolbarItems.Count > 0)
                text.AppendLine($"toolbar: [{string.Join("] [", Page.ToolbarItems.Select(t => t.Text))}]");
            if (FlyoutView != null)
                Print(text.AppendLine("flyout:"), FlyoutView);
            else if (FlyoutItems().Any())
                text.AppendLine("flyout: " + string.Join(" | ", FlyoutItems().Select(Title)));
            foreach (var alert in host.Alerts())
                text.AppendLine(alert);
            return text.ToString();
        }

        // Each visible element under root with its type, x:Name, text and value; a list's or grid's items as rows.
        static void Print(StringBuilder text, Element root)
        {
            foreach (var e in Visible(root))
            {
                var name = string.IsNullOrEmpty(e.StyleId) ? "" : " #" + e.StyleId;
                var value = Value(e);
                var items = Items(e)?.ToList();
                if (name == "" && value == null && items == null && Prop(e, "IsOpen") == null && ((IVisualTreeElement)e).GetVisualChildren().Count > 0)
                    continue; // a plain container: its children tell
                var open = Prop(e, "IsOpen")?.GetValue(e) is true ? " (open)" : "";
                text.AppendLine($"{e.GetType().Name}{name}{(value == null ? "" : " " + value)}{open}");
                if (items == null)
                    continue;
                if (Columns(e) is { } columns)
                    text.AppendLine("  | " + string.Join(" | ", columns));
                var selected = Prop(e, "SelectedItem")?.GetValue(e);
                foreach (var item in items.Take(MaxRows))
                    text.AppendLine($"  {(Equals(item, selected) ? "*" : "-")} {Display(e, item)}");
                if (items.Count > MaxRows)
                    text.AppendLine($"  ... {items.Count - MaxRows} more");
            }
        }

        // An element by x:Name, else a visible element showing that text (one that takes a command first), on the page or in the flyout.
        public Element Find(string target)
        {
            var shown = Visible(Page).Concat(Visible(FlyoutView)).ToList();
            return (Page == null ? null : NameScope.GetNameScope(Page)?.FindByName(target) as Element)
                ?? shown.FirstOrDefault(e => e.StyleId == target)
                ?? shown.Where(e => TextOf(e) == target).OrderBy(e => Prop(e, "Command") == null).FirstOrDefault()
                ?? shown.FirstOrDefault(e => Label(e) == target);
        }

        // A visible list and its row showing that text.
        public (Element, object) FindRow(string target) =>
            Visible(Page).Where(e => Items(e) != null).SelectMany(e => Items(e).Where(i => Shows(e, i, target)).Select(i => (e, i))).FirstOrDefault();

        // A row shows the text as its whole display, its first column, or one of its values.
        internal static bool Shows(Element e, object item, string text) =>
            Display(e, item) is { } shown && (shown == text || shown.StartsWith(text + " | ")) || item?.ToString() == text
            || item != null && item.GetType().GetProperties().Any(p => p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0 && p.GetValue(item) as string == text);

        // A toolbar item or a Shell flyout item showing that text.
        public Element FindMenuOrFlyout(string target) =>
            Page?.ToolbarItems.FirstOrDefault(t => t.Text == target) ?? FlyoutItems().FirstOrDefault(e => Title(e) == target);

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
        static IEnumerable<Element> Visible(Element root)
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

        // An editor's label, shown beside its box.
        static string Label(Element e) => Prop(e, "LabelText")?.GetValue(e) as string is { Length: > 0 } label ? label : null;

        // Its text in quotes, then its value or state, else its placeholder.
        static string Value(Element e)
        {
            var parts = new List<string>();
            if (TextOf(e) is { } text)
                parts.Add($"\"{text}\"");
            if (StateNames.Select(name => (name, value: Prop(e, name)?.GetValue(e))).FirstOrDefault(p => p.value != null) is { name: { } name } state)
                parts.Add($"{name}={Display(e, state.value)}");
            if (Label(e) is { } label)
                parts.Insert(0, $"[{label}]");
            if (parts.Count == 0 && (Prop(e, "Placeholder") ?? Prop(e, "PlaceholderText"))?.GetValue(e) is string placeholder)
                parts.Add($"Placeholder=\"{placeholder}\"");
            return parts.Count > 0 ? string.Join(" ", parts) : null;
        }

        internal static IEnumerable<object> Items(Element e) => (Prop(e, "ItemsSource")?.GetValue(e) as IEnumerable)?.Cast<object>();

        static IEnumerable<string> Columns(Element e)
        {
            var names = (Prop(e, "Columns")?.GetValue(e) as IEnumerable)?.Cast<object>()
                .Select(c => Prop(c, "FieldName")?.GetValue(c) as string).Where(n => !string.IsNullOrEmpty(n)).ToList();
            return names?.Count > 0 ? names : null;
        }

        // An item as its control shows it: the grid's columns, the display member, else its text.
        internal static string Display(Element e, object item)
        {
            if (item == null || item is string)
                return item as string ?? "";
            if (Columns(e) is { } columns)
                return string.Join(" | ", columns.Select(c => Prop(item, c)?.GetValue(item)));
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
