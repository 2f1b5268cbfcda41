// Stand-in for Kotlin.Pair (the Kotlin standard library binding): a pair handed across from Java.
namespace Kotlin
{
    public class Pair : Java.Lang.Object
    {
    }
}
