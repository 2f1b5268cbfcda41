// Stand-in for the suite's internal helpers (DevExpress.Maui.Core.Internal): bindable property
// registration, property setting, brush change tracking, weak event handlers, screen size,
// service lookup and the views' Android handler.
using System;
using System.ComponentModel;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Handlers;

namespace DevExpress.Maui.Core.Internal {
    public class BPRegistrar<T> where T : BindableObject {
        public BindableProperty Create<TProperty>(string name, TProperty defaultValue, Action<T, TProperty, TProperty> changed = null, BindingMode mode = BindingMode.OneWay) =>
            BindableProperty.Create(name, typeof(TProperty), typeof(T), defaultValue, mode,
                propertyChanged: changed == null ? null : (s, o, n) => changed((T)s, (TProperty)o, (TProperty)n));
    }

    public static class SetPropertyHelper {
        public static bool Set<T>(ref T field, T value, Action changed) {
            if(Equals(field, value)) return false;
            field = value;
            changed?.Invoke();
            return true;
        }
    }

    public static class MauiReflection {
        public static class Element {
            public static void SetValueFromRenderer(Microsoft.Maui.Controls.Element element, BindableProperty property, object value) =>
                ((IElementController)element).SetValueFromRenderer(property, value);
        }
    }

    /// <summary>
    /// Reports a change of its brush, both a new brush (when asked to) and a change inside it.
    /// </summary>
    public class DXBrushConnector {
        readonly EventHandler changed;
        readonly bool raiseOnReplace;
        Brush brush;

        public DXBrushConnector(object owner, EventHandler changed, bool raiseOnReplace) {
            this.changed = changed;
            this.raiseOnReplace = raiseOnReplace;
        }
        public Brush Brush {
            get => brush;
            set {
                if(ReferenceEquals(brush, value)) return;
                Subscribe(brush, false);
                brush = value;
                Subscribe(brush, true);
                if(raiseOnReplace) changed(this, EventArgs.Empty);
            }
        }
        void Subscribe(Brush b, bool on) {
            if(b == null) return;
            if(on) b.PropertyChanged += OnBrushChanged; else b.PropertyChanged -= OnBrushChanged;
            if(b is GradientBrush g) {
                if(on) g.InvalidateGradientBrushRequested += OnBrushChanged; else g.InvalidateGradientBrushRequested -= OnBrushChanged;
            }
        }
        void OnBrushChanged(object sender, EventArgs e) => changed(this, EventArgs.Empty);
    }

    /// <summary>
    /// Forwards an event to a target held weakly, and unsubscribes itself once the target is gone.
    /// </summary>
    public class WeakEventHandler<TTarget, TEventArgs, THandler> where TTarget : class {
        readonly WeakReference<TTarget> target;
        readonly Action<TTarget, object, TEventArgs> onEvent;
        readonly Action<WeakEventHandler<TTarget, TEventArgs, THandler>, object> unsubscribe;

        public WeakEventHandler(TTarget target, Action<TTarget, object, TEventArgs> onEvent,
            Action<WeakEventHandler<TTarget, TEventArgs, THandler>, object> unsubscribe,
            Func<WeakEventHandler<TTarget, TEventArgs, THandler>, THandler> createHandler) {
            this.target = new WeakReference<TTarget>(target);
            this.onEvent = onEvent;
            this.unsubscribe = unsubscribe;
            Handler = createHandler(this);
        }
        public THandler Handler { get; }
        public void OnEvent(object sender, TEventArgs e) {
            if(target.TryGetTarget(out var t)) onEvent(t, sender, e);
            else unsubscribe(this, sender);
        }
    }

    public static class DisplayHelper {
        static DisplayInfo Info => DeviceDisplay.Current.MainDisplayInfo;
        public static double CurrentScreenWidth => Info.Width / Info.Density;
        public static double CurrentScreenHeight => Info.Height / Info.Density;
    }

    public static class ServiceHelper {
        static Func<IServiceProvider> getProvider;
        public static void Configure(Func<IServiceProvider> provider) => getProvider = provider;
    }

    public static class ApplicationHelper {
        public static IServiceProvider ServiceProvider =>
            Application.Current?.Handler?.MauiContext?.Services ?? IPlatformApplication.Current?.Services;
    }

    /// <summary>
    /// The Android handler of the suite's views: a plain view group, made in the app's context.
    /// </summary>
    public class DXViewBaseHandler : DXViewHandlerBase<DXViewBaseCore> {
        public DXViewBaseHandler() : base(ViewMapper) { }
        protected global::Android.Content.Context Context => Microsoft.Maui.MauiApplication.Current;
        protected override ViewGroup CreatePlatformView() => new ViewGroup(Context);
        protected override void InitOnVirtualViewChanged(ViewGroup pView, DXViewBaseCore ov, DXViewBaseCore nv) { }
        protected override void UnInit(ViewGroup pView) { }
    }
}

namespace DevExpress.Maui.Core.Internal {
    /// <summary>
    /// Stand-in for the suite's shared resources that each theme's dictionary merges.
    /// </summary>
    public class Generic : Microsoft.Maui.Controls.ResourceDictionary {
    }
}
