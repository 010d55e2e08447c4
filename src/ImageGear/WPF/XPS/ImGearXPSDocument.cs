using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using ImageGear.Core;
using ImageGear.WPF.BitmapSourceConversion;
using App.Imaging;

namespace ImageGear.WPF.XPS
{
    /// <summary>
    /// A multi-page document in XPS format, whose pages are ImGearXPSPage objects. A document
    /// opened from a stream reads a private in-memory copy of it, and its package stays open after
    /// the document is disposed, because the pages' FixedPage visuals still read from it; the
    /// package is collected with the last page that uses it.
    /// </summary>
    public class ImGearXPSDocument : ImGearDocument
    {
        /// <summary>
        /// The package the pages were opened from, its XPS view and the address it is registered
        /// under in PackageStore; all null for a document that was not opened from a stream.
        /// </summary>
        private Package _package;
        private XpsDocument _xpsDocument;
        private Uri _packageUri;

        /// <summary>
        /// Creates a document with no pages.
        /// </summary>
        public ImGearXPSDocument()
            : base()
        {
            // The base document starts with an empty page list and metadata tree, and no package
            // is opened.
        }

        /// <summary>
        /// Opens the XPS document in the stream with all of its pages.
        /// </summary>
        /// <param name="stream">The stream that holds the XPS package.</param>
        public ImGearXPSDocument(Stream stream)
        {
            FixedDocumentSequence sequence = Open(stream);
            AddPages(sequence, 0, sequence.DocumentPaginator.PageCount);
        }

        /// <summary>
        /// Opens the XPS document in the stream with the given range of its pages.
        /// </summary>
        /// <param name="stream">The stream that holds the XPS package.</param>
        /// <param name="firstPage">Zero-based index of the first page to open.</param>
        /// <param name="pageCount">Number of pages to open.</param>
        public ImGearXPSDocument(Stream stream, int firstPage, int pageCount)
        {
            AddPages(Open(stream), firstPage, pageCount);
        }

        /// <summary>
        /// Creates a document with no pages.
        /// </summary>
        public static ImGearXPSDocument CreateEmpty()
        {
            return new ImGearXPSDocument();
        }

        /// <summary>
        /// Returns the number of fixed pages in the XPS package in the stream.
        /// </summary>
        /// <param name="stream">The stream that holds the XPS package.</param>
        public static int GetPageCount(Stream stream)
        {
            int count = 0;
            Package package = Package.Open(stream, FileMode.Open, FileAccess.Read);
            XpsDocument xpsDocument = new XpsDocument(package);
            try
            {
                foreach (IXpsFixedDocumentReader documentReader in xpsDocument.FixedDocumentSequenceReader.FixedDocuments)
                {
                    count += documentReader.FixedPages.Count;
                }
            }
            finally
            {
                xpsDocument.Close();
                package.Close();
            }

            return count;
        }

        /// <summary>
        /// Returns the thumbnail of a page as a raster page. A page without a thumbnail part is
        /// rasterized instead.
        /// </summary>
        /// <param name="stream">The stream that holds the XPS package.</param>
        /// <param name="pageIndex">Zero-based index of the page in the whole package.</param>
        public static ImGearRasterPage LoadThumbnail(Stream stream, int pageIndex)
        {
            BitmapSource thumbnail = null;
            Package package = Package.Open(stream, FileMode.Open, FileAccess.Read);
            XpsDocument xpsDocument = new XpsDocument(package);
            try
            {
                // The index runs over the pages of all fixed documents in turn.
                int index = pageIndex;
                foreach (IXpsFixedDocumentReader documentReader in xpsDocument.FixedDocumentSequenceReader.FixedDocuments)
                {
                    if (index < documentReader.FixedPages.Count)
                    {
                        XpsThumbnail thumbnailPart = documentReader.FixedPages[index].Thumbnail;
                        if (thumbnailPart != null)
                        {
                            // OnLoad decodes the whole image before the part stream is closed.
                            using (Stream thumbnailStream = thumbnailPart.GetStream())
                            {
                                thumbnail = BitmapFrame.Create(thumbnailStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                            }
                        }
                        break;
                    }
                    index -= documentReader.FixedPages.Count;
                }
            }
            finally
            {
                xpsDocument.Close();
                package.Close();
            }

            if (thumbnail == null)
            {
                // The rendered pixels are copied into the raster page, so the document can be
                // closed once it is made.
                using (ImGearXPSDocument document = new ImGearXPSDocument(stream, pageIndex, 1))
                {
                    return ((ImGearXPSPage)document.Pages[0]).Rasterize();
                }
            }

            ImGearBitmapSourceConverter converter = new ImGearBitmapSourceConverter();
            return (ImGearRasterPage)converter.ImGearPageFromBitmapSource(converter.EnsureSupportedFormat(thumbnail));
        }

        /// <summary>
        /// Inserts a page at the given index. An XPS page goes in as it is; any other page
        /// (rasterized first when it is a vector page) is shown as an image that fills a new
        /// fixed page of the given size.
        /// </summary>
        /// <param name="index">Zero-based position of the new page.</param>
        /// <param name="page">The page to insert.</param>
        /// <param name="width">Width of the new fixed page, in 1/96 inch.</param>
        /// <param name="height">Height of the new fixed page, in 1/96 inch.</param>
        public void InsertPage(int index, ImGearPage page, int width, int height)
        {
            ImGearXPSPage xpsPage = page as ImGearXPSPage;
            if (xpsPage == null)
            {
                if (page is ImGearVectorPage)
                {
                    page = ((ImGearVectorPage)page).Rasterize();
                }

                ImGearBitmapSourceConverter converter = new ImGearBitmapSourceConverter();
                Image image = new Image();
                image.Source = converter.BitmapSourceFromImGearPage(page);
                image.Stretch = System.Windows.Media.Stretch.Fill;
                image.Width = width;
                image.Height = height;

                FixedPage fixedPage = new FixedPage();
                fixedPage.Width = width;
                fixedPage.Height = height;
                fixedPage.Children.Add(image);

                // A page made in code has no layout yet; it is measured and arranged here, as
                // pages read from a package are, so that it renders and saves at its size.
                Size pageSize = new Size(width, height);
                fixedPage.Measure(pageSize);
                fixedPage.Arrange(new Rect(pageSize));
                fixedPage.UpdateLayout();

                xpsPage = new ImGearXPSPage(fixedPage, pageSize);
            }

            Pages.Insert(index, xpsPage);
        }

        /// <summary>
        /// Writes all pages as one fixed document, and the metadata as the package's core
        /// properties, into a new XPS package in the stream.
        /// </summary>
        /// <param name="stream">The stream that receives the package, from its current position.</param>
        public void SaveTo(Storage.ImageStream stream)
        {
            Stream target = stream.GetStream();
            // The package is built in memory first: pages opened from the target stream itself
            // still read their parts from it while they are written.
            using (MemoryStream buffer = new MemoryStream())
            {
                Package package = Package.Open(buffer, FileMode.Create, FileAccess.ReadWrite);
                XpsDocument xpsDocument = new XpsDocument(package);
                try
                {
                    XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
                    writer.Write(new PagesPaginator(GetPages(0, Pages.Count)));
                    CreateMetadataHelper().WriteProperties(Metadata, package.PackageProperties);
                }
                finally
                {
                    xpsDocument.Close();
                    package.Close();
                }

                buffer.WriteTo(target);
                // A shorter package than the one it replaces leaves no old bytes behind.
                target.SetLength(target.Position);
            }
        }

        /// <summary>
        /// Prints the pages in the options' page range, or all pages when the range is empty, to
        /// the options' print queue with its print ticket.
        /// </summary>
        /// <param name="options">The print queue, print ticket and one-based page range.</param>
        public void Print(ImGearXPSPrintOptions options)
        {
            int first = 0;
            int last = Pages.Count;
            if (options.PageRange != new PageRange())
            {
                first = options.PageRange.PageFrom - 1;
                last = Math.Min(options.PageRange.PageTo, Pages.Count);
            }

            XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(options.PrintQueue);
            writer.Write(new PagesPaginator(GetPages(first, last - first)), options.PrintTicket);
        }

        /// <summary>
        /// Closes the XPS view of the package the document was opened from and removes the package
        /// from PackageStore; the package itself stays open for the pages that still read from it.
        /// </summary>
        public override void Dispose()
        {
            if (_package != null)
            {
                _xpsDocument.Close();
                PackageStore.RemovePackage(_packageUri);
                _package = null;
                _xpsDocument = null;
                _packageUri = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Opens the package read-only over an in-memory copy of the whole stream, so that its pages
        /// outlive the caller's stream, registers it in PackageStore under a new address (the
        /// fixed document sequence loads its parts through it) and reads its core properties
        /// into the metadata tree.
        /// </summary>
        private FixedDocumentSequence Open(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.Seek(0, SeekOrigin.Begin);
            stream.CopyTo(copy);
            _package = Package.Open(copy, FileMode.Open, FileAccess.Read);
            _packageUri = new Uri("memorystream://" + Guid.NewGuid().ToString("N") + ".xps");
            PackageStore.AddPackage(_packageUri, _package);
            _xpsDocument = new XpsDocument(_package, CompressionOption.NotCompressed, _packageUri.AbsoluteUri);

            CreateMetadataHelper().ReadProperties(_package.PackageProperties, Metadata);

            return _xpsDocument.GetFixedDocumentSequence();
        }

        /// <summary>
        /// Adds pageCount pages from firstPage on; the pages stop at the end of the sequence.
        /// </summary>
        private void AddPages(FixedDocumentSequence sequence, int firstPage, int pageCount)
        {
            for (int pageIndex = firstPage; pageIndex < firstPage + pageCount; pageIndex++)
            {
                ImGearXPSPage page = ImGearXPSPage.FromSequence(sequence, pageIndex);
                if (page == null)
                {
                    break;
                }
                Pages.Add(page);
            }
        }

        /// <summary>
        /// Returns count pages from first on, as XPS pages.
        /// </summary>
        private List<ImGearXPSPage> GetPages(int first, int count)
        {
            List<ImGearXPSPage> pages = new List<ImGearXPSPage>();
            for (int pageIndex = first; pageIndex < first + count; pageIndex++)
            {
                pages.Add((ImGearXPSPage)Pages[pageIndex]);
            }
            return pages;
        }

        /// <summary>
        /// A metadata helper whose entries are the XPS core property tags.
        /// </summary>
        private static PackagePropertiesMetadataHelper CreateMetadataHelper()
        {
            PackagePropertiesMetadataHelper helper = new PackagePropertiesMetadataHelper();
            helper.Entries.AddRange(MetadataTagTables.XPSTags);
            return helper;
        }

        /// <summary>
        /// Hands the pages' current DocumentPage wrappers to an XPS writer, so each page is written
        /// with its visual and its current size (after any crop or rotation).
        /// </summary>
        private sealed class PagesPaginator : DocumentPaginator
        {
            private readonly List<ImGearXPSPage> _pages;

            internal PagesPaginator(List<ImGearXPSPage> pages)
            {
                _pages = pages;
                if (pages.Count > 0)
                {
                    PageSize = pages[0].DocumentPage.Size;
                }
            }

            public override DocumentPage GetPage(int pageNumber)
            {
                return _pages[pageNumber].DocumentPage;
            }

            /// <summary>
            /// The pages are all known when the paginator is made.
            /// </summary>
            public override bool IsPageCountValid
            {
                get { return true; }
            }

            public override int PageCount
            {
                get { return _pages.Count; }
            }

            public override Size PageSize { get; set; }

            /// <summary>
            /// The pages come from several packages or from code, so there is no single WPF
            /// document behind them.
            /// </summary>
            public override IDocumentPaginatorSource Source
            {
                get { return null; }
            }
        }
    }
}
