/*
 * Registers the gauge library with a MAUI app builder; the extension hands back the same builder,
 * so calls can be chained.
 */
using DevExpress.Licensing;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace DevExpress.Maui {
    [DXLicenseMAUI]
    public static class MauiAppBuilderExtensions_Gauges {
        public static MauiAppBuilder UseDevExpressGauges(this MauiAppBuilder builder) {
            return builder;
        }
    }
}
