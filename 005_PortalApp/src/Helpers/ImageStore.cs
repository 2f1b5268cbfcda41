/*
 * Writes files into shared device storage through Android's MediaStore. PNG bytes go to
 * Pictures/Signatures and plain text goes to Documents. Each method first inserts an entry naming
 * the file, its type and its folder, which returns a content URI. It then opens an output stream
 * on that URI and writes the data. If the entry cannot be created, the method throws.
 */
using Android.Content;
using Android.Net;
using Android.Provider;

namespace PortalApp.Helpers;

public static class ImageStore {
    public static async Task<string> SaveImageAsync(byte[] bytes, string fileName) {
        var resolver = Android.App.Application.Context.ContentResolver;

        ContentValues values = new ContentValues();
        values.Put(MediaStore.IMediaColumns.DisplayName, fileName);
        values.Put(MediaStore.IMediaColumns.MimeType, "image/png");
        values.Put(MediaStore.IMediaColumns.RelativePath, "Pictures/Signatures");

        Android.Net.Uri? imageUri = resolver.Insert(MediaStore.Images.Media.ExternalContentUri, values);
        if (imageUri is null)
            throw new Exception("Failed to create image.");

        using (var stream = resolver.OpenOutputStream(imageUri)) {
            await stream.WriteAsync(bytes);
            await stream.FlushAsync();
        }

        // The caller receives a content URI string, not a file system path.
        return imageUri.ToString();
    }

    public static async Task SaveTextToPublicDocumentsAsync(string fileName, string text) {
        var resolver = Android.App.Application.Context.ContentResolver;

        var values = new ContentValues();

        values.Put(MediaStore.IMediaColumns.DisplayName, fileName);
        values.Put(MediaStore.IMediaColumns.MimeType, "text/plain");
        // Must use Scoped Storage API (Android 10+)
        values.Put(MediaStore.IMediaColumns.RelativePath, "Documents");

        var fileUri = resolver.Insert(MediaStore.Files.GetContentUri("external"), values);
        if (fileUri == null)
            throw new Exception("Unable to create file.");

        await using var stream = resolver.OpenOutputStream(fileUri)
                         ?? throw new Exception("Unable to open output stream.");

        // The writer is declared after the stream, so it is disposed first, flushing its buffered
        // text before the stream closes.
        await using var writer = new StreamWriter(stream);
        await writer.WriteAsync(text);
    }
}
