// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the host's register of format filters and its load and save entry points.
using System.Collections.Generic;
using System.IO;
using App;
using ImageGear.Core;
using Storage;

namespace ImageGear.Formats
{
    /// <summary>
    /// The registered filters, asked in the order they stand.
    /// </summary>
    public class ImGearFilterList
    {
        internal readonly List<IImGearFormat> Items = new List<IImGearFormat>();

        public void Add(IImGearFormat filter)
        {
            Items.Add(filter);
        }

        public void Insert(int index, IImGearFormat filter)
        {
            Items.Insert(index, filter);
        }

        /// <summary>
        /// The first registered filter for the format; a format nobody registered is an
        /// ImGearException.
        /// </summary>
        public IImGearFormat Get(ImGearFormats format)
        {
            foreach (IImGearFormat filter in Items)
            {
                if (filter.ID == format)
                {
                    return filter;
                }
            }
            ImGearException.ThrowError(ImGearErrorCodes.FORMAT_NOT_REGISTERED, "No filter is registered for the format " + format + ".");
            return null;
        }
    }

    /// <summary>
    /// Loads and saves through the registered filters. Every call wraps the caller's stream,
    /// which stays open, and gives the filter the format options built from its parameters.
    /// Pages are saved with AUTO compression.
    /// </summary>
    public static class ImGearFileFormats
    {
        private static readonly ImGearFilterList filters = new ImGearFilterList();

        public static ImGearFilterList Filters
        {
            get { return filters; }
        }

        /// <summary>
        /// The first filter that recognises the stream, or null. The stream is rewound after
        /// every filter's test.
        /// </summary>
        public static IImGearFormat Detect(Stream stream)
        {
            ImageStream imageStream = ImageStream.FromStream(stream);
            foreach (IImGearFormat filter in filters.Items)
            {
                bool found = ((FormatBase)filter).DetectFormat(imageStream);
                imageStream.Seek(0, SeekMode.Begin);
                if (found)
                {
                    return filter;
                }
            }
            return null;
        }

        public static int GetPageCount(Stream stream, ImGearFormats format)
        {
            FormatBase filter = (FormatBase)filters.Get(format);
            return filter.GetPageCount(ImageStream.FromStream(stream), filter.CreateSaveOptions());
        }

        public static ImGearPage LoadPage(Stream stream, int pageIndex)
        {
            FormatBase filter = DetectFilter(stream);
            return filter.ReadFirstPage(ImageStream.FromStream(stream), pageIndex, new ReadOptions(), filter.CreateSaveOptions());
        }

        public static ImGearRasterPage LoadRasterPage(Stream stream, int pageIndex)
        {
            FormatBase filter = DetectFilter(stream);
            return filter.ReadRasterPage(ImageStream.FromStream(stream), pageIndex, new ReadOptions(), filter.CreateSaveOptions());
        }

        public static ImGearDocument LoadDocument(Stream stream, int firstPage, int pageCount)
        {
            FormatBase filter = DetectFilter(stream);
            return filter.OpenDocument(ImageStream.FromStream(stream), firstPage, pageCount, new ReadOptions(), filter.CreateSaveOptions());
        }

        /// <summary>
        /// Saves the page when the format's filter accepts it; a page it refuses is an
        /// ImGearException.
        /// </summary>
        public static void SavePage(ImGearPage page, Stream stream, int pageIndex, ImGearSavingModes savingMode, ImGearFormats format)
        {
            FormatBase filter = (FormatBase)filters.Get(format);
            ImGearSaveOptions saveOptions = new ImGearSaveOptions();
            if (!filter.CanSavePage(page, ImGearCompressions.AUTO, saveOptions))
            {
                ImGearException.ThrowError(ImGearErrorCodes.CANNOT_SAVE_PAGE, "The filter for the format " + format + " cannot save this page.");
            }
            filter.SavePage(page, ImageStream.FromStream(stream), pageIndex, ImGearCompressions.AUTO, savingMode, saveOptions, filter.CreateSaveOptions());
        }

        public static void SaveDocument(ImGearDocument document, Stream stream, int pageIndex, ImGearSavingModes savingMode, ImGearFormats format)
        {
            FormatBase filter = (FormatBase)filters.Get(format);
            filter.SaveDocument(document, ImageStream.FromStream(stream), pageIndex, ImGearCompressions.AUTO, savingMode, new ImGearSaveOptions(), filter.CreateSaveOptions());
        }

        /// <summary>
        /// The filter that recognises the stream, which is left rewound; a stream no registered
        /// filter recognises is an ImGearException.
        /// </summary>
        private static FormatBase DetectFilter(Stream stream)
        {
            IImGearFormat filter = Detect(stream);
            if (filter == null)
            {
                ImGearException.ThrowError(ImGearErrorCodes.FORMAT_NOT_REGISTERED, "No registered filter recognises the stream.");
            }
            return (FormatBase)filter;
        }
    }
}
