// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the base of the format filters that the host drives, with its option types.
using ImageGear.Core;
using ImageGear.Formats;
using Storage;

namespace App
{
    /// <summary>
    /// Where a seek on an ImageStream counts from; the values follow System.IO.SeekOrigin.
    /// </summary>
    public enum SeekMode
    {
        Begin = 0
    }

    /// <summary>
    /// Options for reading a page; the stand-in host hands a fresh instance to every read.
    /// </summary>
    public class ReadOptions
    {
    }

    /// <summary>
    /// Base of a filter's own format options, which the filter builds from its parameters.
    /// </summary>
    public class SaveOptionsBase
    {
    }

    /// <summary>
    /// A format filter as ImGearFileFormats drives it. The filter fills in its identity and
    /// parameters when it is made; the host calls the members below.
    /// </summary>
    public abstract class FormatBase : IImGearFormat
    {
        protected ImGearFormats m_ID;
        protected string m_Name;
        protected string m_FullName;
        protected string m_DefaultExtension;
        protected ImGearFormatParameters m_Parameters = new ImGearFormatParameters();

        public ImGearFormats ID
        {
            get { return m_ID; }
        }

        public ImGearFormatParameters Parameters
        {
            get { return m_Parameters; }
        }

        /// <summary>
        /// The filter's format options, read from its current parameters.
        /// </summary>
        public abstract SaveOptionsBase CreateSaveOptions();

        /// <summary>
        /// Whether the stream, from its start, holds this format.
        /// </summary>
        public abstract bool DetectFormat(ImageStream stream);

        public abstract int GetPageCount(ImageStream stream, SaveOptionsBase options);

        public abstract ImGearRasterPage ReadRasterPage(ImageStream stream, int pageIndex, ReadOptions options, SaveOptionsBase parameters);

        public abstract ImGearPage ReadFirstPage(ImageStream stream, int pageIndex, ReadOptions options, SaveOptionsBase parameters);

        public abstract ImGearDocument OpenDocument(ImageStream stream, int firstPage, int pageCount, ReadOptions options, SaveOptionsBase parameters);

        public abstract bool CanSavePage(ImGearPage page, ImGearCompressions compression, ImGearSaveOptions saveOptions);

        public abstract void SavePage(ImGearPage page, ImageStream stream, int pageIndex, ImGearCompressions compression, ImGearSavingModes savingMode, ImGearSaveOptions saveOptions, SaveOptionsBase parameters);

        public abstract void SaveDocument(ImGearDocument document, ImageStream stream, int pageIndex, ImGearCompressions compression, ImGearSavingModes savingMode, ImGearSaveOptions saveOptions, SaveOptionsBase parameters);
    }
}
