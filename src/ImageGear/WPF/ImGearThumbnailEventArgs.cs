/*
 * Event data for thumbnail loading. The before-load arguments carry the loading selection, the
 * page and its page number. The after-load arguments carry the loaded page. Both types have a Skip
 * flag that starts at the constructor value and that handlers may change. The private
 * parameterless constructors leave the routed-event constructors as the only way to create either
 * type.
 */
using System.Windows;
using ImageGear.Core;
using ImageGear.Display;
using ImageGear.Windows.Forms;


namespace ImageGear.WPF
{
    /// <summary>
    /// Class for Page Loading events
    /// </summary>
    public class ImGearThumbnailAfterLoadEventArgs : RoutedEventArgs
    {

        private ImageGear.Core.ImGearPage page;
        private bool skip;

        private ImGearThumbnailAfterLoadEventArgs()
        {
        }


        public ImGearThumbnailAfterLoadEventArgs(RoutedEvent routedEvent, ImageGear.Core.ImGearPage page, bool skip) : base (routedEvent)
        {
            this.page = page;
            this.skip = skip;
        }

        public ImGearPage Page
        {
            get { return page; }
        }

        public bool Skip
        {
            // Skip is the only member a handler can change.
            get { return skip; }
            set { skip = value; }
        }

    }

    public class ImGearThumbnailBeforeLoadEventArgs : RoutedEventArgs
    {

        private ImGearLoadingSelection thumbnailSource;
        ImageGear.Core.ImGearPage page;
        /// <summary>
        /// The page number, passed in as given by the caller.
        /// </summary>
        private int pageNumber;
        private bool skip;

        private ImGearThumbnailBeforeLoadEventArgs()
        {
        }

        public ImGearThumbnailBeforeLoadEventArgs(RoutedEvent routedEvent, ImGearLoadingSelection source, ImageGear.Core.ImGearPage page, int pageNumber, bool skip) : base (routedEvent)
        {
            thumbnailSource = source;
            this.page = page;
            this.pageNumber = pageNumber;
            this.skip = skip;
        }

        public ImGearPage Page
        {
            get { return page; }
        }

        public ImGearLoadingSelection ThumbnailSource
        {
            get { return thumbnailSource; }
        }

        public int PageNumber
        {
            get { return pageNumber; }
        }

        public bool Skip
        {
            // Settable by handlers, like Skip on the after-load type.
            get { return skip; }
            set { skip = value; }
        }

    }
}
