// Stand-in for Java.IO.File (Mono.Android): a path on this machine's disk.
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string _path;

        public File(string pathname) => _path = pathname;

        public File(File parent, string child) => _path = Path.Combine(parent._path, child);

        public string AbsolutePath => Path.GetFullPath(_path);

        public bool Exists() => Path.Exists(_path);
    }
}
