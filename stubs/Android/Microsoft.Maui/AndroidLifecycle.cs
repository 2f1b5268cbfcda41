// Stand-in for MAUI's Android-only lifecycle events (Microsoft.Maui.LifecycleEvents on Android):
// the builder keeps each handler as a lifecycle event under the delegate's name.
using System;
using Android.App;
using Android.OS;

namespace Microsoft.Maui.LifecycleEvents
{
    public static class AndroidLifecycle
    {
        /// <summary>
        /// Only OnCreate is declared here, while MAUI's AndroidLifecycle also has delegates for the
        /// other activity and application events.
        /// </summary>
        public delegate void OnCreate(Activity activity, Bundle savedInstanceState);
    }

    public interface IAndroidLifecycleBuilder : ILifecycleBuilder
    {
    }

    public static class AndroidLifecycleExtensions
    {
        public static ILifecycleBuilder AddAndroid(this ILifecycleBuilder builder, Action<IAndroidLifecycleBuilder> configureDelegate)
        {
            configureDelegate?.Invoke(new AndroidLifecycleBuilder(builder));
            return builder;
        }

        public static IAndroidLifecycleBuilder OnCreate(this IAndroidLifecycleBuilder builder, AndroidLifecycle.OnCreate del)
        {
            builder.AddEvent(nameof(AndroidLifecycle.OnCreate), del);
            return builder;
        }

        class AndroidLifecycleBuilder : IAndroidLifecycleBuilder
        {
            readonly ILifecycleBuilder _builder;
            public AndroidLifecycleBuilder(ILifecycleBuilder builder) => _builder = builder;
            public void AddEvent<TDelegate>(string eventName, TDelegate action) where TDelegate : Delegate => _builder.AddEvent(eventName, action);
        }
    }
}
