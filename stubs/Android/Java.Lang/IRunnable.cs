// Stand-in for Java.Lang.IRunnable (Mono.Android): a Java callback the grid binding passes on.
using Android.Runtime;

namespace Java.Lang
{
    public interface IRunnable : IJavaObject
    {
    }
}
