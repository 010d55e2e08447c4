using System;
using System.ComponentModel;
using System.Windows.Media;
using ImageGear.Core;
using ImageGear.Formats;
using ImageGear.Windows.Forms;

namespace ImageGear.WPF
{
    /// <summary>
    /// One thumbnail of an <see cref="ImGearThumbnailCtl"/>: the page, where it came from, and the
    /// image and title brushes that the control's item template shows. It is the list box item, so
    /// it reports its property changes.
    /// </summary>
    public class ImGearThumbnailItem : INotifyPropertyChanged
    {
        /// <summary>
        /// WPF lays out in units of 1/96 inch; the thumbnails are made at that resolution, in
        /// pixels per metre.
        /// </summary>
        private const int ScreenPixelsPerMetre = 3780;

        private ImGearThumbnailCtl owner;
        private ImGearLoadingSelection source;
        private int pageIndex;
        private ImGearPage page;
        private string title;
        private DateTime timestamp;
        private bool selected;
        private ImageSource thumbnail;
        private Brush titleBackground;
        private Brush titleForeground;
        private Brush highlightBackground;
        private Brush highlightForeground;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An item for a page held in memory. The name given for the page is its title, and the
        /// item's time is its creation. The page is never read again from a file, so the format
        /// and page index of its origin are not kept.
        /// </summary>
        public ImGearThumbnailItem(ImGearThumbnailCtl owner, ImGearPage page, string path, int pageIndex, ImGearFormats format)
        {
            this.owner = owner;
            this.source = null;
            this.page = page;
            this.title = path;
            this.timestamp = DateTime.Now;
            UpdateColors();
            LoadThumbnail();
        }

        /// <summary>
        /// An item for one page of a file. The title is the file name without its extension, and
        /// the item's time is the file's last write time. A file or page that cannot be read
        /// throws; the control skips that page.
        /// </summary>
        public ImGearThumbnailItem(ImGearThumbnailCtl owner, ImGearLoadingSelection selection, string path, int pageIndex)
        {
            this.owner = owner;
            this.source = selection;
            this.pageIndex = pageIndex;
            this.page = LoadPage();
            this.title = System.IO.Path.GetFileNameWithoutExtension(path);
            this.timestamp = System.IO.File.GetLastWriteTime(path);
            UpdateColors();
            LoadThumbnail();
        }

        /// <summary>
        /// Title shown under the thumbnail; the control appends "_N" for pages of multi-page files.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Set by the control from the list box selection; the title colours follow it.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged("Selected");
                UpdateColors();
            }
        }

        /// <summary>
        /// The file the page was read from, or null for a page held in memory.
        /// </summary>
        public ImGearLoadingSelection Source
        {
            get { return source; }
        }

        public ImGearPage Page
        {
            get { return page; }
        }

        /// <summary>
        /// The file's last write time, or the creation time of an item for a page in memory. The
        /// control's ByDate sort reads it by name.
        /// </summary>
        public DateTime Timestamp
        {
            get { return timestamp; }
        }

        /// <summary>
        /// The image of the page at the control's image size.
        /// </summary>
        public ImageSource Thumbnail
        {
            get { return thumbnail; }
        }

        /// <summary>
        /// Background of the title: the control's selection colour while selected.
        /// </summary>
        public Brush TitleBackground
        {
            get { return titleBackground; }
        }

        /// <summary>
        /// Text colour of the title: the control's selection colour while selected.
        /// </summary>
        public Brush TitleForeground
        {
            get { return titleForeground; }
        }

        /// <summary>
        /// Background of the title while the mouse is over the item.
        /// </summary>
        public Brush HighlightBackground
        {
            get { return highlightBackground; }
        }

        /// <summary>
        /// Text colour of the title while the mouse is over the item.
        /// </summary>
        public Brush HighlightForeground
        {
            get { return highlightForeground; }
        }

        /// <summary>
        /// Builds the image shown for the page at the owner's current image size. The converter
        /// keeps the page's proportions, and a size that is not positive leaves the page's own.
        /// </summary>
        public void LoadThumbnail()
        {
            thumbnail = owner.bitmapConverter.ThumbnailFromImGearPage(page,
                                                                     (int)owner.ImageSize.Width,
                                                                     (int)owner.ImageSize.Height,
                                                                     Colors.White,
                                                                     ScreenPixelsPerMetre,
                                                                     ScreenPixelsPerMetre,
                                                                     null);
            OnPropertyChanged("Thumbnail");
        }

        /// <summary>
        /// Reads the page and its file's last write time again, so changes made to the file show;
        /// a page held in memory keeps its own. The image is then rebuilt.
        /// </summary>
        public void Reload()
        {
            if (source != null)
            {
                page = LoadPage();
                timestamp = System.IO.File.GetLastWriteTime(source.File.Path);
                OnPropertyChanged("Page");
                OnPropertyChanged("Timestamp");
            }
            LoadThumbnail();
        }

        /// <summary>
        /// Takes the title brushes from the owner's selection colours while selected, else the
        /// plain ones (no background, the control's text colour), and the mouse-over brushes from
        /// its highlight colours. The control calls this when any of these colours change.
        /// </summary>
        public void UpdateColors()
        {
            if (selected)
            {
                titleBackground = new SolidColorBrush(owner.SelectionBackColor);
                titleForeground = new SolidColorBrush(owner.SelectionForeColor);
            }
            else
            {
                titleBackground = Brushes.Transparent;
                titleForeground = owner.Foreground;
            }
            highlightBackground = new SolidColorBrush(owner.HighlightBackColor);
            highlightForeground = new SolidColorBrush(owner.HighlightForeColor);
            OnPropertyChanged("TitleBackground");
            OnPropertyChanged("TitleForeground");
            OnPropertyChanged("HighlightBackground");
            OnPropertyChanged("HighlightForeground");
        }

        private ImGearPage LoadPage()
        {
            using (var stream = source.File.OpenToRead())
            {
                return ImGearFileFormats.LoadRasterPage(stream, pageIndex);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
