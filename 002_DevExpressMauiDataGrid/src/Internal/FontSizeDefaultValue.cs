/*
 * Supplies the default grid font size by platform and idiom: iOS uses the iOS pair, every other
 * platform uses the Android pair, and tablets take the tablet value.
 */
using Microsoft.Maui.Devices;

namespace DevExpress.Maui.DataGrid.Internal
{
    public static class FontSizeDefaultValue
    {
        static readonly double AndroidDefaultPhoneFontSize = 16;
        static readonly double AndroidDefaultTabletFontSize = 16;
        static readonly double IOSDefaultPhoneFontSize = 16;
        static readonly double IOSDefaultTabletFontSize = 16;

        /// <summary>
        /// The chosen size is boxed, turned into text and parsed back; since all four constants are
        /// 16, the result is 16 on every device.
        /// </summary>
        public static double Value()
        {
            return double.Parse((DeviceInfo.Current.Platform == DevicePlatform.iOS ? IOSFontSize : AndroidFontSize).ToString());
        }


        static object IOSFontSize
        {
            get
            {
                return IsTablet
                    ? IOSDefaultTabletFontSize
                    : IOSDefaultPhoneFontSize;
            }
        }
        static object AndroidFontSize
        {
            get
            {
                return IsTablet
                    ? AndroidDefaultTabletFontSize
                    : AndroidDefaultPhoneFontSize;
            }
        }
        static bool IsTablet => DeviceInfo.Idiom == DeviceIdiom.Tablet;
    }
}
