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

        /// <summary>
        /// Name of the XPS filter parameter that holds the horizontal render resolution, in dots
        /// per inch; XpsFormat stores its first resolution parameter under it.
        /// </summary>
        public static string RenderHorResolutionParamName
        {
            get { return StringTable.GetString(1120687522); }
        }

        /// <summary>
        /// Name of the XPS filter parameter that holds the vertical render resolution, in dots per
        /// inch; XpsFormat stores its second resolution parameter under it.
        /// </summary>
        public static string RenderVerResolutionParamName
        {
            get { return StringTable.GetString(1120687525); }
        }

        public static IImGearFormat CreateXPSFormat()
        {
            // The licence is validated before any format object is created; the handler is only
            // returned once validation passes.
            ImGearLicense.VerifyLicense(Storage.LicenseType.Xps, StringTable.GetString(1120687519));
            return XpsFormat.CreateFormat();
        }
    }
}
