// Stand-in for Android.Net.Uri (Mono.Android): a content URI kept as its text.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _text;

        internal Uri(string text) => _text = text;

        public override string ToString() => _text;
    }
}
