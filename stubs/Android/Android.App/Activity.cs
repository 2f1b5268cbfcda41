// Stand-in for Android.App.Activity (Mono.Android): an activity with no JVM behind it. Its window
// keeps the flags set on it; back press and Finish mark it finishing, as Android would close it.
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
        public Activity() => Window = new Window(this);
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) => Window = new Window(this);

        public Window Window { get; }

        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        // With nothing left to go back to, Android closes the activity.
        public virtual void OnBackPressed() => Finish();

        public virtual void Finish() => IsFinishing = true;

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    // What Android's own test harness calls to start an activity; the start (host/) calls it too.
    public class Instrumentation
    {
        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);
    }
}
