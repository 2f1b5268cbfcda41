// Stand-in for the Java.Util namespace (Mono.Android): the app imports it and uses none of its
// types, so it holds only UUID, to be there.
namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
    }
}
