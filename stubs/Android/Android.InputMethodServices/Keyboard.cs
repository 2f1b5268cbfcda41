// Stand-in for Android.InputMethodServices.Keyboard (Mono.Android): the app imports its static
// members and uses none of them.
namespace Android.InputMethodServices
{
    public class Keyboard : Java.Lang.Object
    {
    }
}
