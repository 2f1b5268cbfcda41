/*
 * Lets XAML run a bound ICommand when a named event of a VisualElement fires. On attach, it
 * requires EventName, copies the element's BindingContext onto itself and follows later changes,
 * so the Command binding resolves against the same view model as the element. It then finds the
 * event by reflection, builds a delegate of that event's own handler type pointing at
 * OnEventRaised, and subscribes it. Detaching removes both subscriptions.
 */
using System.Reflection;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace PortalApp.Behaviors
{
    /// <summary>
    /// Attaches to any VisualElement and fires a bound ICommand when the named event occurs.
    /// 
    /// Usage in XAML:
    ///   <ContentPage.Behaviors>
    ///       <behaviors:EventToCommandBehavior EventName="Appearing" Command="{Binding InitializeCommand}" />
    ///   </ContentPage.Behaviors>
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        /// <summary>
        /// Kept so that detaching can remove the exact delegate instance that was added on attach.
        /// </summary>
        private Delegate? _handler;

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
            ArgumentNullException.ThrowIfNull(bindable, nameof(bindable));
            
            // Checked before base.OnAttachedTo, so a missing name throws before any handler is
            // subscribed.
            if (string.IsNullOrWhiteSpace(EventName))
                throw new InvalidOperationException("EventName must be set before attaching.");

            base.OnAttachedTo(bindable);

            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindableBindingContextChanged;

            // Looks up a public event on the element's runtime type by its exact name.
            var eventInfo = bindable!.GetType().GetEvent(EventName!);
            if (eventInfo == null)
                throw new InvalidOperationException($"EventName '{EventName}' not found on type '{bindable.GetType().Name}'");

            var method = GetType().GetMethod(nameof(OnEventRaised), BindingFlags.NonPublic | BindingFlags.Instance)!;
            // The delegate must match the event's declared handler type, for example EventHandler
            // for Appearing, so it is built from the event's metadata rather than from a fixed
            // type.
            _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType!, this, method);
            eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindableBindingContextChanged;

            // The handler added on attach is removed from the same event.
            if (_handler != null)
                bindable.GetType().GetEvent(EventName!)?.RemoveEventHandler(bindable, _handler);
        }

        private void OnBindableBindingContextChanged(object? sender, EventArgs e)
        {
            if (sender is BindableObject bindable)
            {
                BindingContext = bindable.BindingContext;
            }
        }

        /// <summary>
        /// Both parameters are typed as object so that one method can bind to events whose
        /// delegates pass other reference argument types.
        /// </summary>
        private void OnEventRaised(object? sender, object? e)
        {
            // Event arguments are not forwarded, so the command always receives null, both here
            // and in Execute.
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(null);
            }
        }
    }
}
