/*
 * Returns the HD Photo format object after checking the HD Photo license; the private constructor
 * prevents instances of this class.
 */
using System.Text;
using ImageGear.Core;
using ImageGear.Formats;
using ImageGear.WPF;
using App.Imaging.Conversion;

namespace ImageGear.WPF.HDP
{
	public sealed class ImGearHDPhoto
	{
		private ImGearHDPhoto()
		{
		}

		public static IImGearFormat CreateHDPhotoFormat()
		{
			ImageGear.Core.ImGearLicense.VerifyLicense(Storage.LicenseType.HDPhoto, StringTable.GetString(1120687516));
			return WmpFormat.CreateFormat();
		}
	}
}
