/*
 * Turns a page's Appearing or Disappearing event into a call to a bound command. Attaching copies
 * the page's binding context onto the behavior and tracks later changes, so a Command binding
 * resolves against the page's data; the event picked by EventName is subscribed on attach and
 * removed on detach.
 */
using System;
using System.Windows.Input;

namespace PortalApp.Behaviors
{
    public class PageEventToCommandBehavior : Behavior<ContentPage>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(PageEventToCommandBehavior));
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(PageEventToCommandBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        protected override void OnAttachedTo(ContentPage bindable)
        {
            base.OnAttachedTo(bindable);

            bindable.BindingContextChanged += OnBindingContextChanged;
            // Copies the current context once; the handler below keeps it in step afterwards.
            BindingContext = bindable.BindingContext;

            // EventName is read only here and in detach, so it must be set before attaching and
            // left unchanged until removal, or detaching misses the handler.
            if (EventName == nameof(ContentPage.Appearing))
            {
                bindable.Appearing += OnEventFired;
            }
            else if (EventName == nameof(ContentPage.Disappearing))
            {
                bindable.Disappearing += OnEventFired;
            }
            else
            {
                // Any other name, null included, fails at attach time.
                throw new NotSupportedException($"Event '{EventName}' is not supported in PageEventToCommandBehavior.");
            }
        }
        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }
       
        protected override void OnDetachingFrom(ContentPage bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.BindingContextChanged -= OnBindingContextChanged;

            if (EventName == nameof(ContentPage.Appearing))
            {
                bindable.Appearing -= OnEventFired;
            }
            else if (EventName == nameof(ContentPage.Disappearing))
            {
                bindable.Disappearing -= OnEventFired;
            }
        }
      
        private void OnEventFired(object sender, EventArgs e)
        {
            // A null command or one whose CanExecute returns false is skipped; null is always the
            // parameter.
            if (Command?.CanExecute(null) == true)
            {
                Command.Execute(null);
            }
        }
    }
}
