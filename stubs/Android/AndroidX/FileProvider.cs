// Stand-in for AndroidX.Core.Content.FileProvider (the AndroidX Core binding): hands out a content
// URI for one of the app's files under the provider's authority.
using Android.Content;

namespace AndroidX.Core.Content
{
    public class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
            => new Android.Net.Uri("content://" + authority + "/" + System.IO.Path.GetFileName(file.AbsolutePath));
    }
}
