// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): choosing the stored layout when a raster page is saved.
using System.Collections;
using ImageGear.Core;
using ImageGear.Formats;
using App.Formats.Saving;

namespace App.Formats.Saving
{
    /// <summary>
    /// What a filter needs to write a page: the layout of the format that the page is stored in.
    /// </summary>
    public class ImGearStreamSavingInfo
    {
        internal ImGearStreamSavingInfo(ImageLayout layout)
        {
            Layout = layout;
        }

        public ImageLayout Layout { get; private set; }
    }
}

namespace App.Formats.SavingHelpers
{
    public static class SavingInfoFactory
    {
        /// <summary>
        /// A saving info for the first of the layouts whose colour space and bit depth are the
        /// page's, or null when none is. The stand-in matches on these two alone; the save
        /// options and the flag do not change the match.
        /// </summary>
        public static ImGearStreamSavingInfo Create(ImGearRasterPage page, ArrayList layouts, ImGearSaveOptions saveOptions, bool flag)
        {
            foreach (ImageLayout layout in layouts)
            {
                if (layout.ColorSpace == page.DIB.ColorSpace.Value && layout.BitDepth == page.DIB.BitDepth)
                {
                    return new ImGearStreamSavingInfo(layout);
                }
            }
            return null;
        }
    }
}
