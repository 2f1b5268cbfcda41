// Stand-in for Android.App.Activity (Mono.Android): an activity with no JVM behind it.
namespace Android.App
{
    public class Activity
    {
    }
}
