using System.IO;
using App.Imaging;
using ImageGear.Core;
using ImageGear.Formats;
using ImageGear.WPF.HDP;
using ImageGear.WPF.XPS;
using Xunit;

namespace ImageGear.WPF.Tests
{
    public class FormatTests
    {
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

            Assert.Equal(expected, new XpsFormat().DetectFormat(stream));
            Assert.Equal(0, stream.GetStream().Position);
        }

        [Fact]
        public void SaveOptionsCarryBothStoredResolutions()
        {
            XpsFormat.XpsSaveParameters options = (XpsFormat.XpsSaveParameters)new XpsFormat().CreateSaveOptions();

            Assert.Equal(96, options.ResolutionX);
            Assert.Equal(96, options.ResolutionY);
        }

        [Fact]
        public void RenderResolutionNamesFindTheFilterParameters()
        {
            ImGearFormatParameters parameters = ((IImGearFormat)new XpsFormat()).Parameters;

            Assert.Equal(96, parameters.GetByName(ImGearXPS.RenderHorResolutionParamName).Value);
            Assert.Equal(96, parameters.GetByName(ImGearXPS.RenderVerResolutionParamName).Value);
        }
    }
}
