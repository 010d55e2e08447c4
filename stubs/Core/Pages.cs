// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): pages, raster and vector, and documents of pages.
using System;
using System.Collections.Generic;
using ImageGear.Formats;

namespace ImageGear.Core
{
    /// <summary>
    /// Holds the root node of a page's metadata.
    /// </summary>
    public class ImGearPageMetadata
    {
        /// <summary>
        /// The root node; null while the page has no metadata.
        /// </summary>
        public ImGearMetadataNode Child { get; set; }
    }

    /// <summary>
    /// A page: its bitmap description, its metadata and its colour profile.
    /// </summary>
    public abstract class ImGearPage
    {
        private readonly ImGearPageMetadata metadata = new ImGearPageMetadata();

        public ImGearDIB DIB { get; protected set; }

        public ImGearPageMetadata Metadata
        {
            get { return metadata; }
        }

        /// <summary>
        /// The page's colour profile; null when it has none.
        /// </summary>
        public ImGearColorProfile ColorProfile { get; set; }

        public abstract ImGearPage Clone();
    }

    /// <summary>
    /// A page whose pixels are held in its DIB.
    /// </summary>
    public class ImGearRasterPage : ImGearPage
    {
        /// <summary>
        /// A page of the given size whose channels have the given depths. Without allocatePixels
        /// its DIB only describes it.
        /// </summary>
        public ImGearRasterPage(int width, int height, ImGearColorSpace colorSpace, int[] channelDepths, bool allocatePixels)
        {
            DIB = ImGearDIB.Create(width, height, colorSpace, channelDepths, allocatePixels);
        }

        private ImGearRasterPage(ImGearDIB dib)
        {
            DIB = dib;
        }

        /// <summary>
        /// A copy of the pixels and of the metadata; the colour profile is shared.
        /// </summary>
        public override ImGearPage Clone()
        {
            ImGearRasterPage copy = new ImGearRasterPage(DIB.Copy());
            copy.Metadata.Child = Metadata.Child == null ? null : Metadata.Child.Clone();
            copy.ColorProfile = ColorProfile;
            return copy;
        }
    }

    /// <summary>
    /// A page drawn from a description rather than held as pixels; its DIB gives its size at its
    /// resolution. The host crops, rotates and renders it through the internal members.
    /// </summary>
    public abstract class ImGearVectorPage : ImGearPage
    {
        /// <summary>
        /// The page drawn into a raster page.
        /// </summary>
        public abstract ImGearRasterPage Rasterize();

        /// <summary>
        /// Keeps the part of the page inside the request's border.
        /// </summary>
        internal abstract void Resize(PageRequest request);

        /// <summary>
        /// Draws the page into the target's buffer.
        /// </summary>
        internal abstract void RenderPage(BitmapTarget target);

        internal abstract void Rotate(RotationRequest request);

        internal abstract ImageKind GetKind();
    }

    /// <summary>
    /// A list of pages with the document's metadata.
    /// </summary>
    public class ImGearDocument : IDisposable
    {
        private readonly List<ImGearPage> pages = new List<ImGearPage>();

        public ImGearDocument()
        {
            Metadata = new ImGearMetadataTree(ImGearMetadataFormats.Unknown, 0);
        }

        public List<ImGearPage> Pages
        {
            get { return pages; }
        }

        public ImGearMetadataTree Metadata { get; set; }

        /// <summary>
        /// Lets go of the pages; a derived document releases what it opened and then calls this.
        /// </summary>
        public virtual void Dispose()
        {
            pages.Clear();
        }
    }
}
