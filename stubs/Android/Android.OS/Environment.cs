// Stand-in for Android.OS.Environment and IBinder (Mono.Android): the device's shared storage is a
// folder beside the app's data folder, so its public folders are real folders here.
using System.IO;
using Microsoft.Maui.Storage;

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryDocuments = "Documents";
        public const string DirectoryDownloads = "Download";

        internal static string StorageRoot => Path.GetFullPath(Path.Combine(FileSystem.AppDataDirectory, "..", "storage"));

        // A device has its public folders from the start; here one is made when first asked for.
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
            => new Java.IO.File(Directory.CreateDirectory(Path.Combine(StorageRoot, type)).FullName);
    }

    // A window token: views here are never attached to a window, so they hold none.
    public interface IBinder
    {
    }
}
