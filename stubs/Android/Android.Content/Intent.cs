// Stand-in for Android.Content.Intent and ActivityFlags (Mono.Android): a request to start another
// app, kept as its action, data, type and flags. Flag values are the platform's.
using System;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionInstallPackage = "android.intent.action.INSTALL_PACKAGE";

        readonly string _action;
        Android.Net.Uri _data;
        string _type;
        ActivityFlags _flags;

        public Intent(string action) => _action = action;

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            (_data, _type) = (data, type);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            _flags |= flags;
            return this;
        }

        public override string ToString() => $"Intent {{ act={_action} dat={_data} typ={_type} flg=0x{(int)_flags:x} }}";
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000,
    }
}
