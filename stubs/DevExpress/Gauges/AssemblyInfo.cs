// Stand-in for the gauges assembly's XAML namespace, and its internals opened to the tests.
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Gauges")]
[assembly: InternalsVisibleTo("PortalApp.Tests")]
