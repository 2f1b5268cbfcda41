// The start of the app on this machine: it does the Android device's part. It gives Essentials their platform,
// creates the app and opens its window, and is the screen (the current page as text) and the touch (typed commands).
using System.Globalization;
using System.Reflection;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace PortalApp.Host
{
    public sealed class AppHost : IPlatformApplication
    {
        // The one place the app is made: as Android does, through MainApplication.CreateMauiApp.
        static IServiceProvider CreateApp()
        {
            var application = new PortalApp.MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            application.OnCreate();
            return application.Services;
        }

        static readonly MainLoop loop = new();
        readonly List<object> alerts = new(); // open alerts, action sheets and prompts, the last on top
        string promptText;
        MauiContext context;
        bool inCommand;

        public IServiceProvider Services { get; private set; }
        public IApplication Application { get; private set; }
        public Window Window { get; private set; }
        public PortalApp.MainActivity Activity { get; private set; }

        // Starts the app with its data under dataDir (default: $PORTALAPP_DATA, else ./appdata); returns the first screen.
        public string Start(string dataDir = null)
        {
            Device.Setup(dataDir ?? Environment.GetEnvironmentVariable("PORTALAPP_DATA") ?? "appdata", loop);
            // The tablets' exchange stays on this machine: each start takes its own loopback address
            // (PORTALAPP_ADDRESS) and broadcasts to all of loopback, unless PORTALAPP_BROADCAST names another address here.
            PortalApp.AppConfig.LocalAddress = Environment.GetEnvironmentVariable("PORTALAPP_ADDRESS") ?? "127.0.0.1";
            PortalApp.AppConfig.BroadcastAddress = Environment.GetEnvironmentVariable("PORTALAPP_BROADCAST") ?? "127.255.255.255";
            OnMain(() =>
            {
                Services = CreateApp();
                context = new MauiContext(Services);
                var subscription = DispatchProxy.Create(typeof(Page).Assembly.GetType("Microsoft.Maui.Controls.Platform.IAlertManagerSubscription"), typeof(AlertProxy));
                ((AlertProxy)subscription).Host = this;
                typeof(MauiContext).GetMethod("AddSpecific", BindingFlags.Instance | BindingFlags.NonPublic)
                    .MakeGenericMethod(subscription.GetType().GetInterfaces()[0]).Invoke(context, new[] { subscription });

                Application = Services.GetRequiredService<IApplication>();
                IPlatformApplication.Current = this;
                ((Element)Application).Handler = new HostHandler(context) { Terminate = () => Activity.Finish() };
                Window = (Window)Application.CreateWindow(new ActivationState(context));
                Window.Handler = new HostHandler(context);
                var alertManager = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Window);
                alertManager.GetType().GetMethod("Subscribe", Type.EmptyTypes).Invoke(alertManager, null);
                loop.Render = Render;
                ((IWindow)Window).Created();
                ((IWindow)Window).Activated();
                Activity = new PortalApp.MainActivity();
                new Android.App.Instrumentation().CallActivityOnCreate(Activity, null);
                return 0;
            });
            Settle();
            return Show();
        }

        // As Android's renderers do: make the page of the ShellContent shown, and give each page shown a handler.
        void Render()
        {
            if (Window.Page is Shell { CurrentItem.CurrentItem.CurrentItem: var content } && (content.ContentTemplate ?? content.Content) != null)
                ((IShellContentController)content).GetOrCreateContent();
            foreach (var root in Window.Navigation.ModalStack.Prepend(Window.Page))
                for (Page page = root, outer = null; page != null && page != outer; outer = page, page = Screen.Inner(page))
                    page.Handler ??= new HostHandler(context);
        }

        // The current page as text.
        public string Show() => OnMain(() => new Screen(this).Print());

        const string Usage = "commands: show, go ROUTE, tap NAME-or-TEXT[#N], tap ROW@COLUMN, longpress ROW, type NAME TEXT, pick NAME ITEM, "
            + "swipe [NAME-or-TEXT] left|right|up|down, back, quit";

        // Runs one command line (see Usage) and returns the new screen.
        public string Run(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            var task = Task.CompletedTask;
            OnMain(() =>
            {
                inCommand = true;
                try
                {
                    switch (parts[0])
                    {
                        case "" or "show": break;
                        case "go": task = Shell.Current?.GoToAsync(arg) ?? throw new InvalidOperationException("the window shows no Shell"); break;
                        case "tap": Tap(arg); break;
                        case "type": TypeText(arg); break;
                        case "pick": Pick(arg); break;
                        case "longpress": LongPress(arg); break;
                        case "swipe": Swipe(arg); break;
                        case "back": Activity.OnBackPressed(); break;
                        case "quit": Quit(); break;
                        default: throw new ArgumentException(Usage);
                    }
                }
                catch (Exception e) { task = Task.FromException(e); }
                return 0;
            });
            Settle();
            var screen = OnMain(() =>
            {
                inCommand = false;
                return new Screen(this).Print();
            });
            return task.IsFaulted ? $"error: {task.Exception.GetBaseException().Message}\n{screen}" : screen;
        }

        // Android closes the app: the window stops and goes.
        void Quit()
        {
            ((IWindow)Window).Deactivated();
            ((IWindow)Window).Stopped();
            ((IWindow)Window).Destroying();
        }

        void Tap(string target)
        {
            var screen = new Screen(this);
            if (alerts.Count > 0)
                Answer(alerts[^1], target);
            else if (screen.Find(target) is { } element)
                Activate(element);
            else if (screen.FindRow(target) is ({ } list, var item))
                TapRow(list, item);
            else if (screen.FindCell(target) is ({ } grid, var row, var column))
                TapCell(grid, row, column);
            else if (screen.FindInHeader(target) is { } header)
                Activate(header);
            else if (screen.FindMenuOrFlyout(target) is MenuItem menuItem)
                Activate(menuItem);
            else if (screen.FindMenuOrFlyout(target) is { } flyoutItem)
                ((IShellController)Shell.Current).OnFlyoutItemSelected(flyoutItem);
            else
                throw new ArgumentException($"nothing to tap named or showing \"{target}\"");
        }

        // A button clicks; a menu or toolbar item is activated; a check box or switch toggles; a view with a tap gesture
        // (its own or its parent's) is tapped; else its Clicked event and Command run.
        static void Activate(Element element)
        {
            if (element is MenuItem item)
            {
                ((IMenuItemController)item).Activate();
                return;
            }
            if (Invoke(element, "SendClicked"))
                return;
            foreach (var name in new[] { "IsChecked", "IsToggled" })
                if (Screen.Prop(element, name) is { CanWrite: true } toggle)
                {
                    toggle.SetValue(element, !(toggle.GetValue(element) as bool? ?? false));
                    return;
                }
            for (var e = element; e != null; e = e.Parent)
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
                {
                    typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(tap, new object[] { view, null });
                    return;
                }
            var raised = Raise(element, "Clicked");
            if (Screen.Prop(element, "Command")?.GetValue(element) is System.Windows.Input.ICommand command)
            {
                var parameter = Screen.Prop(element, "CommandParameter")?.GetValue(element);
                if (command.CanExecute(parameter))
                    command.Execute(parameter);
            }
            else if (!raised)
                throw new ArgumentException($"{element.GetType().Name} can't be tapped");
        }

        // A list's row is tapped as the platform taps its view: the row's template, made for the item, takes the tap
        // if it has a tap gesture; else the row is selected.
        static void TapRow(Element list, object item)
        {
            if (list is DataGridView grid)
            {
                // As the native grid does: the row's tap goes through the grid (selection, Tap, RowTapCommand).
                grid.ElementTap(Screen.RowIndex(grid, item), 0, DataGridElement.Row);
                return;
            }
            var template = Screen.Prop(list, "ItemTemplate")?.GetValue(list) as DataTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, list);
            if (template?.CreateContent() is View view)
            {
                view.BindingContext = item;
                view.Parent = list;
                if (view.GetVisualTreeDescendants().OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) is { } tapped)
                {
                    Activate(tapped);
                    return;
                }
            }
            (Screen.Prop(list, "SelectedItem") ?? Screen.Prop(list, "CurrentItem")).SetValue(list, item);
        }

        // A column's index by its field name or caption, or -1.
        static int ColumnIndex(DataGridView grid, string column) =>
            grid.VisibleColumns.Select((c, i) => c.FieldName == column || c.ActualCaption == column ? i : -1).FirstOrDefault(i => i >= 0, -1);

        // A tap in a row's cell: through the grid with that column's index, as the native grid taps; or on the element
        // showing that text in the row's template cell, made for the row as the grid makes it.
        static void TapCell(DataGridView grid, object item, string column)
        {
            if (ColumnIndex(grid, column) is var index and >= 0)
                grid.ElementTap(Screen.RowIndex(grid, item), index, DataGridElement.Row);
            else
                Activate(grid.VisibleColumns.Select(c => Screen.Template(grid, c, item)).Select(view => view == null ? null : Screen.FindIn(view, column))
                    .FirstOrDefault(e => e != null) ?? throw new ArgumentException($"no column or cell showing \"{column}\""));
        }

        // A long press on a grid's row (ROW, or ROW@COLUMN for a cell), through the grid as the native grid raises it.
        void LongPress(string target)
        {
            var screen = new Screen(this);
            var (grid, item, column) = screen.FindGridRow(target) is ({ } g, var i) ? (g, i, null) : screen.FindCell(target);
            if (grid == null)
                throw new ArgumentException($"no grid row showing \"{target}\"");
            var index = column == null ? 0 : ColumnIndex(grid, column);
            grid.ElementLongPress(Screen.RowIndex(grid, item), index >= 0 ? index : throw new ArgumentException($"no column \"{column}\""), DataGridElement.Row);
        }

        // A swipe on an element (else across the page): the first swipe recognizer of that direction on it or its
        // nearest parent (on the page, its first visible view having one) takes it, as the device's touch does.
        void Swipe(string arg)
        {
            var at = arg.LastIndexOf(' ');
            var direction = Enum.Parse<SwipeDirection>(arg[(at + 1)..], true);
            var screen = new Screen(this);
            var views = at < 0 ? Screen.Visible(screen.Page)
                : Ancestors(screen.Find(arg[..at].Trim()) ?? throw new ArgumentException($"no element \"{arg[..at].Trim()}\""));
            foreach (var view in views.OfType<View>())
                if (view.GestureRecognizers.OfType<SwipeGestureRecognizer>().FirstOrDefault(s => s.Direction.HasFlag(direction)) is { } swipe)
                {
                    swipe.SendSwiped(view, direction);
                    return;
                }
            throw new ArgumentException($"nothing there takes a swipe {direction}");
        }

        static IEnumerable<Element> Ancestors(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
                yield return e;
        }

        // Focuses an element, sets its text and completes it, as the keyboard's Enter does, then leaves it, as the user's
        // next touch elsewhere does; with a prompt open, fills the prompt.
        void TypeText(string arg)
        {
            if (alerts.Count > 0 && alerts[^1] is PromptArguments)
            {
                var parts = arg.Split(' ', 2);
                promptText = parts.Length > 1 ? parts[1] : "";
                return;
            }
            var (element, text) = Lead(arg);
            // A text box takes the text; a date, time or number editor its value from it (2026-12-14, 14:30, 12); a time
            // editor sets the time of day and keeps its date.
            var property = new[] { "Text", "Date", "Time", "Value" }.Select(name => Screen.Prop(element, name)).FirstOrDefault(p => p is { CanWrite: true })
                ?? throw new ArgumentException($"{element.GetType().Name} takes no text");
            ((IView)element).IsFocused = true;
            var value = Parse(text, property.PropertyType);
            property.SetValue(element, property.Name == "Time" && property.GetValue(element) is DateTime date && value is DateTime time ? date.Date + time.TimeOfDay : value);
            if (!Invoke(element, "SendCompleted"))
                Raise(element, "Completed");
            ((IView)element).IsFocused = false;
        }

        // The element a command line starts with, and the rest of the line; a disabled one takes no input, as on the tablet.
        (Element, string) Lead(string arg)
        {
            var (element, rest) = new Screen(this).FindLead(arg);
            return Screen.Enabled(element) ? (element, rest) : throw new ArgumentException($"{element.GetType().Name} is disabled");
        }

        static object Parse(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(string) ? text
                : text == "" ? null
                : type == typeof(DateTime) ? DateTime.Parse(text, CultureInfo.InvariantCulture)
                : type == typeof(TimeSpan) ? TimeSpan.Parse(text, CultureInfo.InvariantCulture)
                : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        // Selects an item by its text as the control shows it (a grid row also by its first column).
        void Pick(string arg)
        {
            var (element, item) = Lead(arg);
            var selected = Screen.Prop(element, "SelectedItem") ?? Screen.Prop(element, "CurrentItem") ?? throw new ArgumentException($"{element.GetType().Name} has no items to pick");
            var match = Screen.Items(element).FirstOrDefault(i => Screen.Shows(element, i, item))
                ?? throw new ArgumentException($"no item \"{item}\" in {arg[..^item.Length].Trim()}");
            selected.SetValue(element, match);
        }

        void Answer(object alert, string button)
        {
            switch (alert)
            {
                case AlertArguments a when button == a.Accept || button == a.Cancel:
                    a.SetResult(button == a.Accept);
                    break;
                case ActionSheetArguments s when button == s.Cancel || button == s.Destruction || s.Buttons.Contains(button):
                    s.SetResult(button);
                    break;
                case PromptArguments p when button == p.Accept || button == p.Cancel:
                    p.SetResult(button == p.Accept ? promptText ?? p.InitialValue : null);
                    break;
                default:
                    throw new ArgumentException($"the open alert has no button \"{button}\"");
            }
            alerts.Remove(alert);
            promptText = null;
        }

        // The open alerts, action sheets and prompts as text.
        internal IEnumerable<string> Alerts() => alerts.Select(alert => alert switch
        {
            AlertArguments a => $"ALERT \"{a.Title}\": {a.Message}  {Buttons(a.Accept, a.Cancel)}",
            ActionSheetArguments s => $"ACTION SHEET \"{s.Title}\": {Buttons(s.Buttons.Append(s.Destruction).Append(s.Cancel).ToArray())}",
            PromptArguments p => $"PROMPT \"{p.Title}\": {p.Message} text=\"{promptText ?? p.InitialValue}\"  {Buttons(p.Accept, p.Cancel)}",
            _ => "",
        });

        static string Buttons(params string[] buttons) => string.Join(" ", buttons.Where(b => b != null).Select(b => $"[{b}]"));

        void OnAlert(object arguments)
        {
            alerts.Add(arguments);
            if (!inCommand)
                Console.WriteLine(Alerts().Last());
        }

        static bool Invoke(object target, string method)
        {
            var m = target.GetType().GetMethod(method, Type.EmptyTypes);
            m?.Invoke(target, null);
            return m != null;
        }

        // Raises an event that the control's own class declares as a field-like event.
        static bool Raise(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is { } field)
                {
                    (field.GetValue(target) as Delegate)?.DynamicInvoke(target, EventArgs.Empty);
                    return true;
                }
            return false;
        }

        // Waits until the main thread is quiet, or 10 s pass.
        static void Settle()
        {
            for (var waited = 0; !loop.IsIdle(300) && waited < 10000; waited += 50)
                Thread.Sleep(50);
        }

        static T OnMain<T>(Func<T> work)
        {
            var done = new TaskCompletionSource<T>();
            loop.Dispatch(() =>
            {
                try { done.SetResult(work()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        // The app's IAlertManagerSubscription: each alert, action sheet and prompt waits here for a tap of its button.
        public class AlertProxy : DispatchProxy
        {
            internal AppHost Host;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name != "OnPageBusy")
                    Host.OnAlert(args[1]);
                return null;
            }
        }

        // The platform's handler for the application and the window: it holds the MauiContext, so pages get made.
        sealed class HostHandler(IMauiContext mauiContext) : IViewHandler
        {
            public IMauiContext MauiContext { get; private set; } = mauiContext;
            public IElement VirtualView { get; private set; }
            IView IViewHandler.VirtualView => VirtualView as IView;
            public object PlatformView => null;
            public object ContainerView => null;
            public bool HasContainer { get; set; }
            public void SetMauiContext(IMauiContext context) => MauiContext = context;
            public void SetVirtualView(IElement view) => VirtualView = view;
            public void UpdateValue(string property) { }
            public Action Terminate { get; init; }
            // Application.Quit asks the application's handler to terminate: on Android the activity finishes.
            public void Invoke(string command, object args)
            {
                if (command == "Terminate")
                    Terminate?.Invoke();
            }
            public void DisconnectHandler() => VirtualView = null;
            public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
            public void PlatformArrange(Rect frame) { }
        }
    }
}
