using System.Reflection;
using System.Windows.Input;

namespace PortalApp.Behaviors;

/// <summary>
/// Attaches to any VisualElement and fires a bound ICommand when the named event occurs.
/// 
/// Usage in XAML:
///   <ContentPage.Behaviors>
///       <behaviors:EventToCommandBehavior EventName="Appearing" Command="{Binding InitializeCommand}" />
///   </ContentPage.Behaviors>
///
/// The command is invoked with the view's BindingContext available via
/// the standard ICommand contract (no CommunityToolkit.Mvvm wrapper needed).
/// </summary>
public class EventToCommandBehavior : Behavior<VisualElement>
{
    /// <summary>
    /// EventName is read only when the behavior attaches, so changing it afterwards neither moves
    /// nor removes the subscription.
    /// </summary>
    public static readonly BindableProperty EventNameProperty =
        BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

    public string? EventName
    {
        get => (string?)GetValue(EventNameProperty);
        set => SetValue(EventNameProperty, value);
    }

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.BindingContextChanged += OnBindingContextChanged;
        // Copying the element's BindingContext lets the Command binding resolve against the page's
        // view model; the handler above keeps it current when the page's context is replaced
        // later.
        BindingContext = bindable.BindingContext;

        // Register the event handler based on EventName
        switch (EventName)
        {
            // Only "Appearing", "Loaded" and "Unloaded" are wired; any other EventName, or none,
            // attaches nothing and the command never fires.
            case "Appearing":
                // ContentPage.Appearing - fires every time the page appears
                if (bindable is ContentPage contentPage)
                {
                    contentPage.Appearing += OnEventFired;
                }
                else
                {
                    // Fallback for other element types
                    bindable.GetType().GetEvent("Appearing")?.AddEventHandler(bindable, new EventHandler(OnEventFired));
                }
                break;
            case "Loaded":
            case "Unloaded":
                bindable.GetType().GetEvent(EventName!)?.AddEventHandler(bindable, new EventHandler(OnEventFired));
                break;
        }
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.BindingContextChanged -= OnBindingContextChanged;

        // Unregister the event handler
        switch (EventName)
        {
            case "Appearing":
                // ContentPage.Appearing - fires every time the page appears
                if (bindable is ContentPage contentPage)
                {
                    contentPage.Appearing -= OnEventFired;
                }
                else
                {
                    // Fallback for other element types
                    bindable.GetType().GetEvent("Appearing")?.RemoveEventHandler(bindable, new EventHandler(OnEventFired));
                }
                break;
            case "Loaded":
            case "Unloaded":
                // Removal passes a new delegate built from the same method and target, which
                // compares equal to the one added on attach.
                bindable.GetType().GetEvent(EventName!)?.RemoveEventHandler(bindable, new EventHandler(OnEventFired));
                break;
        }
    }

    private void OnBindingContextChanged(object? sender, EventArgs e)
    {
        // BindingContext is now set - rebind the command evaluation
        if (sender is VisualElement view)
        {
            BindingContext = view.BindingContext;
        }
    }

    /// <summary>
    /// The command always receives null as its parameter, so CanExecute and Execute must not depend
    /// on a parameter.
    /// </summary>
    private void OnEventFired(object? sender, EventArgs e)
    {
        try
        {
            // A null Command, or one whose CanExecute returns false, skips the event silently.
            if (Command?.CanExecute(null) == true)
            {
                Command.Execute(null);
            }
        }
        catch (TargetInvocationException ex)
        {
            // Exceptions are written to debug output and swallowed, so a failing command never
            // crashes the page.
            System.Diagnostics.Debug.WriteLine($"EventToCommandBehavior: Target exception - {ex.InnerException?.Message ?? ex.Message}");
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"EventToCommandBehavior: Error executing {EventName} command: {ex.Message}");
        }
    }
}
