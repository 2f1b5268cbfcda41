// Stand-in for Android.Content.Context (Mono.Android): what views and services are created from.
// Its content resolver is the media store stand-in; the only system service here is the input
// method manager, and no other app can be started.
using System;
using Android.Runtime;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";

        ContentResolver _contentResolver;

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ContentResolver ContentResolver => _contentResolver ??= new ContentResolver();

        public string PackageName => GetType().Assembly.GetName().Name;

        public Java.Lang.Object GetSystemService(string name) => name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager() : null;

        // Android throws this when no installed app takes the intent; nothing else is installed here.
        public void StartActivity(Intent intent) => throw new ActivityNotFoundException("No activity found to handle " + intent);
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
