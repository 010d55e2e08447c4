// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the base of raster format filters built on a WPF codec, and the page they decode from.
using ImageGear.Core;
using ImageGear.Formats;
using App.Formats.Saving;
using Storage;

namespace App.Formats
{
    /// <summary>
    /// A page as a filter has read it from the stream, before its pixels are decoded.
    /// </summary>
    public abstract class ImGearFormatPage
    {
        private ImGearMetadataTree metadata;

        /// <summary>
        /// The palette read with the page; null when it has none.
        /// </summary>
        internal ImGearRGBQuad[] Palette { get; private set; }

        /// <summary>
        /// The compression the page is stored with.
        /// </summary>
        public abstract ImGearCompressions GetCompression();

        public void SetMetadata(ImGearMetadataTree metadata)
        {
            this.metadata = metadata;
        }

        /// <summary>
        /// The metadata read with the page; null when none was read.
        /// </summary>
        public ImGearMetadataTree GetMetadata()
        {
            return metadata;
        }

        public void SetPalette(ImGearRGBQuad[] palette)
        {
            Palette = palette;
        }
    }
}

namespace App.Formats.Wpf
{
    /// <summary>
    /// A raster filter split into steps. Reading a page is ReadPage (with its metadata), then
    /// CreateRasterPage, DecodeIntoPage and ApplyColorProfile; saving a page is SaveImage, which
    /// prepares through BeginSave and writes through WriteImage.
    /// </summary>
    public abstract class WpfFormatBase : FormatBase
    {
        public abstract SaveOptionsBase CreateOptions();

        /// <summary>
        /// Whether the bytes at the stream's position start a file of this format.
        /// </summary>
        public abstract bool IsFormatHeader(ImageStream stream);

        public abstract ImGearFormatPage ReadPage(ImageStream stream, int pageIndex, bool readMetadata, SaveOptionsBase formatOptions);

        public abstract ImGearRasterPage CreateRasterPage(ImGearFormatPage formatPage);

        public abstract void DecodeIntoPage(ImGearRasterPage page, ImageStream stream, ImGearFormatPage formatPage);

        public abstract void ApplyColorProfile(ImGearRasterPage page, ImGearFormatPage formatPage);

        /// <summary>
        /// The saving info for the page, or null when the format cannot store its layout.
        /// </summary>
        public abstract ImGearStreamSavingInfo BeginSave(ImGearRasterPage page, SaveOptionsBase options, ImGearCompressions compression, ImGearSaveOptions saveOptions, bool flag);

        public abstract void SaveImage(ImGearRasterPage page, ImageStream stream, int pageIndex, ImGearCompressions compression, ImGearSavingModes mode, ImGearSaveOptions saveOptions, SaveOptionsBase options);

        public abstract void WriteImage(ImGearRasterPage page, ImageStream stream, int pageIndex, ImGearCompressions compression, ImGearSavingModes mode, ImGearSaveOptions saveOptions, SaveOptionsBase formatOptions, ImGearStreamSavingInfo savingInfo);

        public override SaveOptionsBase CreateSaveOptions()
        {
            return CreateOptions();
        }

        /// <summary>
        /// Reads the header and rewinds the stream, whether or not it matched.
        /// </summary>
        public override bool DetectFormat(ImageStream stream)
        {
            bool result = IsFormatHeader(stream);
            stream.Seek(0, SeekMode.Begin);
            return result;
        }

        public override ImGearRasterPage ReadRasterPage(ImageStream stream, int pageIndex, ReadOptions options, SaveOptionsBase parameters)
        {
            ImGearFormatPage formatPage = ReadPage(stream, pageIndex, true, parameters);
            ImGearRasterPage page = CreateRasterPage(formatPage);
            DecodeIntoPage(page, stream, formatPage);
            ApplyColorProfile(page, formatPage);
            return page;
        }

        public override ImGearPage ReadFirstPage(ImageStream stream, int pageIndex, ReadOptions options, SaveOptionsBase parameters)
        {
            return ReadRasterPage(stream, pageIndex, options, parameters);
        }

        /// <summary>
        /// Reads pageCount pages from firstPage on, each from the start of the stream.
        /// </summary>
        public override ImGearDocument OpenDocument(ImageStream stream, int firstPage, int pageCount, ReadOptions options, SaveOptionsBase parameters)
        {
            ImGearDocument document = new ImGearDocument();
            for (int pageIndex = firstPage; pageIndex < firstPage + pageCount; pageIndex++)
            {
                stream.Seek(0, SeekMode.Begin);
                document.Pages.Add(ReadRasterPage(stream, pageIndex, options, parameters));
            }
            return document;
        }

        /// <summary>
        /// Raster pages only; any compression is left to the filter.
        /// </summary>
        public override bool CanSavePage(ImGearPage page, ImGearCompressions compression, ImGearSaveOptions saveOptions)
        {
            return page is ImGearRasterPage;
        }

        public override void SavePage(ImGearPage page, ImageStream stream, int pageIndex, ImGearCompressions compression, ImGearSavingModes savingMode, ImGearSaveOptions saveOptions, SaveOptionsBase parameters)
        {
            SaveImage((ImGearRasterPage)page, stream, pageIndex, compression, savingMode, saveOptions, parameters);
        }

        /// <summary>
        /// Saves the pages in order from pageIndex on. Only the first page may overwrite the
        /// stream; with OVERWRITE the pages after it are appended behind it.
        /// </summary>
        public override void SaveDocument(ImGearDocument document, ImageStream stream, int pageIndex, ImGearCompressions compression, ImGearSavingModes savingMode, ImGearSaveOptions saveOptions, SaveOptionsBase parameters)
        {
            for (int index = 0; index < document.Pages.Count; index++)
            {
                ImGearSavingModes mode = savingMode;
                if (index > 0 && savingMode == ImGearSavingModes.OVERWRITE)
                {
                    mode = ImGearSavingModes.APPEND;
                }
                SavePage(document.Pages[index], stream, pageIndex + index, compression, mode, saveOptions, parameters);
            }
        }

        /// <summary>
        /// The saving info BeginSave gives for the page. The stand-in's layout match does not
        /// depend on BeginSave's flag, which is passed as false.
        /// </summary>
        protected ImGearStreamSavingInfo PrepareSaving(ImGearRasterPage page, SaveOptionsBase options, ImGearCompressions compression, ImGearSaveOptions saveOptions)
        {
            return BeginSave(page, options, compression, saveOptions, false);
        }
    }
}
