/*
 * Checks the library's XPS format filter. Both public factories refuse to build it here, so the
 * remaining tests get the filter by calling its internal factory. Those tests check that format
 * detection recognises a header and rewinds the stream, and that the save options and the filter's
 * parameters both carry 96 on each axis.
 */
using System.IO;
using App;
using ImageGear.Core;
using ImageGear.Formats;
using ImageGear.WPF.HDP;
using ImageGear.WPF.XPS;
using Xunit;

namespace ImageGear.WPF.Tests
{
    public class FormatTests
    {
        /// <summary>
        /// The filter as XpsFormat.CreateFormat makes it, behind the licence check.
        /// </summary>
        private static FormatBase CreateXpsFormat()
        {
            // Internal.CallStatic rethrows the inner exception of a TargetInvocationException, so
            // anything CreateFormat throws surfaces with its own type.
            return (FormatBase)Internal.CallStatic("App.Imaging.XpsFormat", "CreateFormat");
        }

        [Fact]
        public void LicenceCheckRefusesBothFactories()
        {
            Assert.Throws<ImGearException>(() => ImGearHDPhoto.CreateHDPhotoFormat());
            Assert.Throws<ImGearException>(() => ImGearXPS.CreateXPSFormat());
        }

        [Theory]
        [InlineData(new byte[] { 0x50, 0x4B, 0x03, 0x04 }, true)]
        [InlineData(new byte[] { 0x50, 0x4C, 0x03, 0x04 }, false)]
        [InlineData(new byte[] { 0x25, 0x50, 0x44, 0x46 }, false)]
        public void DetectsZipSignatureAndRewinds(byte[] header, bool expected)
        {
            Storage.ImageStream stream = Storage.ImageStream.FromStream(new MemoryStream(header));

            Assert.Equal(expected, CreateXpsFormat().DetectFormat(stream));
            // Position 0 after every case, matching or not, shows that detection reads the header
            // and then seeks back to the start.
            Assert.Equal(0, stream.GetStream().Position);
        }

        [Fact]
        public void SaveOptionsCarryBothStoredResolutions()
        {
            SaveOptionsBase options = CreateXpsFormat().CreateSaveOptions();

            // Internal.Field finds the field by name among public and non-public instance members.
            Assert.Equal(96, Internal.Field(options, "ResolutionX"));
            Assert.Equal(96, Internal.Field(options, "ResolutionY"));
        }

        [Fact]
        public void RenderResolutionNamesFindTheFilterParameters()
        {
            ImGearFormatParameters parameters = CreateXpsFormat().Parameters;

            Assert.Equal(96, parameters.GetByName(ImGearXPS.RenderHorResolutionParamName).Value);
            Assert.Equal(96, parameters.GetByName(ImGearXPS.RenderVerResolutionParamName).Value);
        }
    }
}
