// Stand-in for Android.App.Application (Mono.Android): the app's process-wide context. Android
// constructs it and then calls OnCreate; the start (host/) does the same.
using System;
using Android.Runtime;

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) => Context = this;

        public static Android.Content.Context Context { get; private set; }

        public virtual void OnCreate() { }
    }
}
