using System.Windows;
using ImageGear.Core;
using ImageGear.Formats;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using App.Imaging;
using App.Imaging.Conversion;

namespace ImageGear.WPF.XPS
{
    public sealed class ImGearXPS
    {
        /// <summary>
        /// Private constructor; the type is used only through its static factory.
        /// </summary>
        ImGearXPS()
        {
        }
        public static IImGearFormat CreateXPSFormat()
        {
            // The licence is validated before any format object is created; the handler is only
            // returned once validation passes.
            ImGearLicense.Validate(Storage.LicenseType.Xps, StringTable.GetString(1120687519));
            return XpsFormat.CreateFormat();
        }
    }
}
