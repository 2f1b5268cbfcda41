// Stand-in for Android.Views.InputMethods.InputMethodManager (Mono.Android): this machine has no
// on-screen keyboard, so there is never one to hide.
using Android.OS;

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }

    public enum HideSoftInputFlags
    {
        None = 0,
    }
}
