/*
 * Adds XPS to the format framework. The constructor sets the identity fields and two resolution
 * parameters that default to 96, and CreateSaveOptions turns those parameters into
 * XpsSaveParameters. Detection checks the first two bytes of the ZIP signature that XPS packages
 * start with. Page counting, reading and opening hand stream.GetStream() to ImGearXPSDocument.
 * Saving one page wraps it in a temporary one-page document and passes that to SaveDocument, which
 * merges the pages into any existing XPS content according to the saving mode and writes the
 * result from the stream's start.
 */
using System;
using System.IO.Packaging;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents.Serialization;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace App.Imaging
{
    /// <summary>
    /// XPS class implements XPS import/export support
    /// </summary>
    internal sealed class XpsFormat : FormatBase
    {
        public XpsFormat()
        {
            InitializeFormatInfo();

            InitializeParameters();
        }

        private void InitializeParameters()
        {
            // Both entries default to 96. FromFormatParameters reads them back by the same names,
            // so the lookups there must match these.
            m_Parameters.Add(new ImageGear.Formats.ImGearControlParameter(Conversion.StringTable.GetString(1120687522), 96));
            m_Parameters.Add(new ImageGear.Formats.ImGearControlParameter(Conversion.StringTable.GetString(1120687525), 96));
        }

        public override SaveOptionsBase CreateSaveOptions()
        {
            return XpsSaveParameters.FromFormatParameters(m_Parameters);
        }

        public static ImageGear.Formats.IImGearFormat CreateFormat()
        {
            return new XpsFormat();
        }

        private void InitializeFormatInfo()
        {
            m_ID = ImageGear.Formats.ImGearFormats.XPS;
            m_Name = Conversion.StringTable.GetString(1120687528);
            m_FullName = Conversion.StringTable.GetString(1120687524);
            m_DefaultExtension = Conversion.StringTable.GetString(1120687531);
        }

        public override bool DetectFormat(Storage.ImageStream stream)
        {
            bool result = true;

            // The two bytes are compared with 0x50 0x4B, which begin a ZIP archive. The stream is
            // rewound to its start on both outcomes, so the caller reads from the beginning.
            byte first = stream.ReadByte();
            byte second = stream.ReadByte();

            if ((first == 0x50) && (second == 0x4B))
            {
                stream.Seek(0, SeekMode.Begin);
                result = true;
            }
            else
            {
                result = false;
            }

            stream.Seek(0, SeekMode.Begin);
            return result;
        }

        /// <summary>
        /// Returns the number of pages of the XPS document in the specified stream.
        /// </summary>
        /// <param name="stream">
        /// The stream that holds the XPS document.
        /// </param>
        /// <param name="parameters">
        /// The parameters required for reading the image, if any.
        /// </param>
        /// <returns>Number of pages.</returns>
        public override int GetPageCount(Storage.ImageStream stream, SaveOptionsBase parameters) 
        {
            return ImageGear.WPF.XPS.ImGearXPSDocument.GetPageCount(stream.GetStream());
        }

        public override ImageGear.Core.ImGearRasterPage ReadRasterPage(Storage.ImageStream stream, int pageIndex, ReadOptions options, SaveOptionsBase parameters)
        {
            // The raster page is the library's thumbnail rendering of pageIndex, and options and
            // parameters do not change it.
            return ImageGear.WPF.XPS.ImGearXPSDocument.LoadThumbnail(stream.GetStream(), pageIndex);
        }

        public override ImageGear.Core.ImGearPage ReadFirstPage(Storage.ImageStream stream, int pageIndex, ReadOptions options, SaveOptionsBase parameters)
        {
            using (ImageGear.WPF.XPS.ImGearXPSDocument document = (ImageGear.WPF.XPS.ImGearXPSDocument)OpenDocument(stream, pageIndex, 1, options, parameters))
            {
                ImageGear.WPF.XPS.ImGearXPSPage page = (ImageGear.WPF.XPS.ImGearXPSPage)document.Pages[0];
                return page;
            }
        }

        public override void SavePage(ImageGear.Core.ImGearPage page, Storage.ImageStream stream, int pageIndex, ImageGear.Formats.ImGearCompressions compression, ImageGear.Formats.ImGearSavingModes savingMode, ImageGear.Formats.ImGearSaveOptions saveOptions, SaveOptionsBase parameters)
        {
            using (ImageGear.WPF.XPS.ImGearXPSDocument document = new ImageGear.WPF.XPS.ImGearXPSDocument())
            {
                // The page goes into a fresh one-page document at its DIB size. SaveDocument
                // treats that document as the caller's and does not dispose it, so the using block
                // does.
                document.InsertPage(0, page, page.DIB.Width, page.DIB.Height);
                SaveDocument(document, stream, pageIndex, compression, savingMode, saveOptions, parameters);
            }
        }

        public override ImageGear.Core.ImGearDocument OpenDocument(Storage.ImageStream stream, int firstPage, int pageCount, ReadOptions options, SaveOptionsBase parameters)
        {
            // Only firstPage and pageCount reach the library. Options and parameters are not
            // passed on.
            return new ImageGear.WPF.XPS.ImGearXPSDocument(stream.GetStream(), firstPage, pageCount);
        }

        public override bool CanSavePage(ImageGear.Core.ImGearPage page, ImageGear.Formats.ImGearCompressions compression, ImageGear.Formats.ImGearSaveOptions saveOptions)
        {
            bool result = false;

            // An XPS page is accepted only with AUTO compression. Any other page that is non-null
            // and not a vector page is accepted whatever the compression. Any exception leaves the
            // answer false.
            try
            {
                //check if XPSPage
                if (page is ImageGear.WPF.XPS.ImGearXPSPage)
                {
                        if (compression == ImageGear.Formats.ImGearCompressions.AUTO)
                            result = true;
                }
                else if (!(page is ImageGear.Core.ImGearVectorPage) && page != null)
                {
                    result = true;
                }
            }
            catch (Exception) { }

            return result;
        }

        public override void SaveDocument(ImageGear.Core.ImGearDocument document, Storage.ImageStream stream, int pageIndex, ImageGear.Formats.ImGearCompressions compression, ImageGear.Formats.ImGearSavingModes savingMode, ImageGear.Formats.ImGearSaveOptions saveOptions, SaveOptionsBase parameters)
        {
            // dest is the document that gets written: an existing package read from the stream, a
            // new empty document, or, for OVERWRITE, the source itself. Existing content is read
            // only when the mode is not OVERWRITE and DetectFormat finds the ZIP signature.
            ImageGear.WPF.XPS.ImGearXPSDocument dest = null;
            ImageGear.WPF.XPS.ImGearXPSDocument source = null;
            int pos, src_page_count, cnt, count;

            if (compression == ImageGear.Formats.ImGearCompressions.AUTO)
                compression = ImageGear.Formats.ImGearCompressions.NONE;

            // An empty or new stream has no pages to keep, so it starts as an empty document.
            dest = ImageGear.WPF.XPS.ImGearXPSDocument.CreateEmpty();

            // open the existing file unless it is overwritten
            if (savingMode != ImageGear.Formats.ImGearSavingModes.OVERWRITE && DetectFormat(stream))
            {
                //open document
                dest = new ImageGear.WPF.XPS.ImGearXPSDocument(stream.GetStream());
            }

            // source ends up as an XPS document in every branch: the caller's own if it already is
            // one, an empty one for null, or otherwise a new copy of the caller's pages.
            source = null;
            if (document is ImageGear.WPF.XPS.ImGearXPSDocument)
            {
                source = (ImageGear.WPF.XPS.ImGearXPSDocument)document;
            }
            else if (document == null)
            {
                source = ImageGear.WPF.XPS.ImGearXPSDocument.CreateEmpty();
            }
            else
            {
                source = ImageGear.WPF.XPS.ImGearXPSDocument.CreateEmpty();

                // insert all pages into source document
                src_page_count = document.Pages.Count;
                // Walking from the last page and inserting each at index 0 keeps the order. With
                // pages A, B, C the copy holds C, then B C, then A B C.
                while (src_page_count > 0)
                {
                    source.InsertPage(0, document.Pages[src_page_count - 1], document.Pages[src_page_count - 1].DIB.Width, document.Pages[src_page_count - 1].DIB.Height);
                    src_page_count--;
                }
            }

            try
            {
                switch (savingMode)
                {
                    case ImageGear.Formats.ImGearSavingModes.OVERWRITE:
                        {
                            // The existing pages are dropped and the source is written alone.
                            dest = source;
                            break;
                        }
                    case ImageGear.Formats.ImGearSavingModes.APPEND:
                        {
                            pos = 0;
                            while (pos < source.Pages.Count)
                            {
                                dest.Pages.Add(source.Pages[pos]);
                                pos++;
                            }

                            break;
                        }
                    case ImageGear.Formats.ImGearSavingModes.INSERT:
                        {
                            cnt = 0;
                            while (cnt < source.Pages.Count)
                            {
                                // Source pages land one after another from pageIndex and push
                                // existing pages back. Inserting two pages at index 2 into four
                                // moves the old pages 2 and 3 to 4 and 5.
                                dest.Pages.Insert(pageIndex + cnt, source.Pages[cnt]);
                                cnt++;
                            }

                            break;
                        }
                    case ImageGear.Formats.ImGearSavingModes.REPLACE:
                        {
                            count = 0;
                            while (count < source.Pages.Count)
                            {
                                // Pages from pageIndex on are overwritten and any overflow is
                                // appended. With three existing pages, pageIndex 2 and two source
                                // pages, page 2 is replaced and the second source page becomes
                                // page 3.
                                if (pageIndex + count < dest.Pages.Count)
                                    dest.Pages[pageIndex + count] = source.Pages[count];
                                else
                                    dest.Pages.Add(source.Pages[count]);
                                count++;
                            }

                            break;
                        }
                }

                // Writing starts at offset zero, so the package is laid down from the beginning of
                // the stream.
                stream.Seek(0, SeekMode.Begin);
                dest.SaveTo(stream);
            }
            finally
            {
                // The documents opened or made here are closed; the caller's document is not.
                if (dest != document)
                    dest.Dispose();
                // source is skipped when it is the same object as dest, as after OVERWRITE, so one
                // document is not disposed twice.
                if (source != document && source != dest)
                    source.Dispose();
            }
        }

        /// <summary>
        /// Holds the horizontal and vertical resolution values taken from the format's named
        /// parameters.
        /// </summary>
        internal class XpsSaveParameters : SaveOptionsBase
        {
            public int ResolutionX;
            public int ResolutionY;
            public XpsSaveParameters()
            {
            }

            internal static XpsFormat.XpsSaveParameters FromFormatParameters(ImageGear.Formats.ImGearFormatParameters parameters)
            {
                XpsFormat.XpsSaveParameters result = new XpsFormat.XpsSaveParameters();

                // The values are looked up by the names the constructor registered and are cast to
                // int.
                result.ResolutionX = (int)parameters.GetByName(Conversion.StringTable.GetString(1120687522)).Value;
                result.ResolutionY = (int)parameters.GetByName(Conversion.StringTable.GetString(1120687525)).Value;
                return result;
            }
        }
    }
}
