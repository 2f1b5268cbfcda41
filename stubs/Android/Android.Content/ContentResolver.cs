// Stand-in for Android.Content's ContentResolver, ContentValues and ContentUris (Mono.Android),
// with MediaStore's collections behind them: a row is a file in the device's shared storage folder
// at <relative_path><_display_name>, and its _id is a stable number made from that path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Android.Database;

namespace Android.Content
{
    public class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, string> Values = new();

        public void Put(string key, string value) => Values[key] = value;
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => new Android.Net.Uri(contentUri + "/" + id);
    }

    public class ContentResolver : Java.Lang.Object
    {
        static readonly string[] Columns = { "_id", "_display_name", "relative_path", "mime_type" };
        /// <summary>
        /// Only these extensions get a specific MIME type in this stub; any other file is listed as
        /// application/octet-stream, where Android's media store recognizes many more types.
        /// </summary>
        static readonly Dictionary<string, string> Mime = new(StringComparer.OrdinalIgnoreCase)
        {
            [".png"] = "image/png", [".jpg"] = "image/jpeg", [".jpeg"] = "image/jpeg", [".txt"] = "text/plain", [".pdf"] = "application/pdf",
        };

        // MediaStore keeps each insert as a new entry: a taken name gets " (1)", " (2)"... as Android does.
        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Android.OS.Environment.StorageRoot, values.Values["relative_path"])).FullName;
            var name = values.Values["_display_name"];
            var path = Path.Combine(folder, name);
            for (int n = 1; File.Exists(path); n++)
                path = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(name)} ({n}){Path.GetExtension(name)}");
            File.Create(path).Dispose();
            return ContentUris.WithAppendedId(url, Id(path));
        }

        /// <summary>
        /// A URI that matches no file gives null here, where Android's ContentResolver throws
        /// FileNotFoundException.
        /// </summary>
        public Stream OpenOutputStream(Android.Net.Uri uri) => Rows(uri, null, null).Select(r => File.Create(Full(r))).FirstOrDefault();

        public Stream OpenInputStream(Android.Net.Uri uri) => Rows(uri, null, null).Select(r => File.OpenRead(Full(r))).FirstOrDefault();

        /// <summary>
        /// The sortOrder argument is ignored, so rows come in file-system enumeration order,
        /// whereas Android's provider sorts by it when one is given.
        /// </summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var columns = projection ?? Columns;
            var indexes = columns.Select(c => Array.IndexOf(Columns, c)).ToArray();
            return new Cursor(columns, Rows(uri, selection, selectionArgs).Select(r => indexes.Select(i => r[i]).ToArray()).ToList());
        }

        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs)
        {
            var rows = Rows(url, where, selectionArgs).ToList();
            rows.ForEach(r => File.Delete(Full(r)));
            return rows.Count;
        }

        static long Id(string path) => BitConverter.ToInt64(SHA256.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(path)))) & long.MaxValue;

        static string Full(object[] row) => Path.Combine(Android.OS.Environment.StorageRoot, (string)row[2], (string)row[1]);

        // The rows of a collection URI, or the one row of an item URI (the collection's URI + "/" + _id),
        // kept by a selection of the form "column = ?" or "column LIKE ?".
        static IEnumerable<object[]> Rows(Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            var text = uri.ToString();
            var last = text[(text.LastIndexOf('/') + 1)..];
            long? id = long.TryParse(last, out var n) ? n : null;
            var images = text.Contains("/images/");
            var root = Android.OS.Environment.StorageRoot;
            var rows = !Directory.Exists(root) ? Enumerable.Empty<object[]>() :
                from f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories)
                let mime = Mime.GetValueOrDefault(Path.GetExtension(f), "application/octet-stream")
                where !images || mime.StartsWith("image/")
                let rel = Path.GetRelativePath(root, Path.GetDirectoryName(f)).Replace('\\', '/') + "/"
                select new object[] { Id(f), Path.GetFileName(f), rel, mime };
            if (id != null)
                rows = rows.Where(r => (long)r[0] == id);
            if (selection == null)
                return rows;
            var m = Regex.Match(selection, @"^\s*(\w+)\s*(=|LIKE)\s*\?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new NotSupportedException("The media store stand-in takes a selection \"column = ?\" or \"column LIKE ?\", not: " + selection);
            var column = Array.IndexOf(Columns, m.Groups[1].Value);
            var arg = selectionArgs[0];
            var like = new Regex("^" + Regex.Escape(arg).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
            return rows.Where(r => m.Groups[2].Value == "=" ? Convert.ToString(r[column]) == arg : like.IsMatch(Convert.ToString(r[column])));
        }

        sealed class Cursor : Java.Lang.Object, ICursor
        {
            readonly string[] _columns;
            readonly List<object[]> _rows;
            int _position = -1;

            public Cursor(string[] columns, List<object[]> rows) => (_columns, _rows) = (columns, rows);

            public int GetColumnIndexOrThrow(string columnName)
            {
                var i = Array.IndexOf(_columns, columnName);
                return i >= 0 ? i : throw new ArgumentException("column '" + columnName + "' does not exist");
            }

            public bool MoveToNext() => ++_position < _rows.Count;

            public long GetLong(int columnIndex) => Convert.ToInt64(_rows[_position][columnIndex]);

            public string GetString(int columnIndex) => Convert.ToString(_rows[_position][columnIndex]);
        }
    }
}
