// Stand-in for the suite's licence marker attribute (DevExpress.Licensing): a plain attribute,
// with no key and nothing that checks it.
using System;

namespace DevExpress.Licensing {
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class DXLicenseMAUIAttribute : Attribute {
    }
}
