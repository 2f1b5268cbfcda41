// Stand-in for the suite's ThemeManager and PlatformThemeManager (DevExpress.Maui.Core): the current
// theme and its palette, whether it is light, and a weak event raised when it changes.
using System;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.Maui.Core.Themes;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Core {
    public static class ThemeManager {
        static Theme theme = new Theme(Color.FromArgb("#6750A4"));
        static readonly List<(WeakReference target, MethodInfo method, EventHandler strong)> themeChanged = new();
        static bool initialized;

        public static bool ApplyThemeToSystemBars { get; set; }
        public static PlatformThemeManager PlatformThemeManager { get; } = new PlatformThemeManager();
        public static Theme Theme {
            get => theme;
            set {
                theme = value ?? throw new ArgumentNullException(nameof(value));
                RaiseThemeChanged();
            }
        }
        public static bool IsLightTheme => Application.Current?.RequestedTheme != AppTheme.Dark;

        /// <summary>
        /// Holds its listeners weakly: an element that subscribes with a lambda on itself can still
        /// be collected.
        /// </summary>
        public static event EventHandler ThemeChangedWeakEvent {
            add {
                lock(themeChanged)
                    themeChanged.Add(value.Target == null ? (null, null, value) : (new WeakReference(value.Target), value.Method, null));
            }
            remove {
                lock(themeChanged)
                    themeChanged.RemoveAll(x => x.strong == value || x.target?.Target == value.Target && x.method == value.Method);
            }
        }

        /// <summary>
        /// Follows the app's light or dark theme once an application exists.
        /// </summary>
        public static void EnsureInitialized() {
            if(initialized || Application.Current == null) return;
            initialized = true;
            Application.Current.RequestedThemeChanged += (_, _) => RaiseThemeChanged();
        }

        static void RaiseThemeChanged() {
            List<(WeakReference target, MethodInfo method, EventHandler strong)> listeners;
            lock(themeChanged) {
                themeChanged.RemoveAll(x => x.target != null && !x.target.IsAlive);
                listeners = new(themeChanged);
            }
            foreach(var (target, method, strong) in listeners) {
                if(strong != null) strong(null, EventArgs.Empty);
                else if(target.Target is object t) method.Invoke(t, new object[] { null, EventArgs.Empty });
            }
        }
    }

    public class PlatformThemeManager {
        public global::Android.App.Activity CurrentActivity { get; set; }
        public void OnActivityCreated() { }
    }
}
