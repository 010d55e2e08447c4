using System.Windows.Controls;
using System.Windows.Media;
using ImageGear.Core;
using ImageGear.WPF.BitmapSourceConversion;

namespace ImageGear.WPF
{
    /// <summary>
    /// The content of the thumbnail control's right-click popup: the page drawn at the magnified
    /// size.
    /// </summary>
    public class ImGearThumbnailMagnifierCtl : Image
    {
        /// <summary>
        /// WPF lays out in units of 1/96 inch; the image is made at that resolution, in pixels per
        /// metre.
        /// </summary>
        private const int ScreenPixelsPerMetre = 3780;

        /// <summary>
        /// The control takes the whole width by height, so the cursor at the popup's centre is at
        /// the page's centre; the page is fitted into it keeping its proportions and shown centred.
        /// </summary>
        public ImGearThumbnailMagnifierCtl(ImGearPage page, int width, int height)
        {
            ImGearBitmapSourceConverter converter = new ImGearBitmapSourceConverter();
            this.Width = width;
            this.Height = height;
            this.Stretch = Stretch.None;
            this.Source = converter.ThumbnailFromImGearPage(page, width, height, Colors.White,
                                                            ScreenPixelsPerMetre, ScreenPixelsPerMetre, null);
        }
    }
}
