// Stand-in for the core assembly's XAML namespaces and the suite's assemblies that share its
// internals (DevExpressHandlers, BPRegistrar...).
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui/core", "DevExpress.Maui.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui/2021/xaml", "DevExpress.Maui.Core")]
[assembly: InternalsVisibleTo("DevExpress.Maui.Gauges")]
[assembly: InternalsVisibleTo("DevExpress.Maui.DataGrid")]
