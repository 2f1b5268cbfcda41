// Stand-in for Android.Provider.MediaStore (Mono.Android): the column names and collection URIs
// that the app hands to its ContentResolver.
namespace Android.Provider
{
    public sealed class MediaStore
    {
        public interface IMediaColumns
        {
            const string DisplayName = "_display_name";
            const string MimeType = "mime_type";
            const string RelativePath = "relative_path";
        }

        public sealed class Images
        {
            public sealed class Media
            {
                public static Android.Net.Uri ExternalContentUri { get; } = new Android.Net.Uri("content://media/external/images/media");
            }
        }

        public sealed class Files
        {
            public static Android.Net.Uri GetContentUri(string volumeName) => new Android.Net.Uri("content://media/" + volumeName + "/file");
        }
    }
}
