// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): rotating and cropping a page.
using ImageGear.Core;

namespace ImageGear.Processing
{
    /// <summary>
    /// Rotates and crops pages. A vector page does the work itself; raster pages are beyond the
    /// stand-in and raise an ImGearException.
    /// </summary>
    public static class ImGearProcessing
    {
        public static void Rotate(ImGearPage page, int angle)
        {
            ToVectorPage(page).Rotate(new RotationRequest(angle));
        }

        /// <summary>
        /// Keeps the width by height rectangle at (x, y) of the page.
        /// </summary>
        public static void Crop(ImGearPage page, int x, int y, int width, int height)
        {
            ToVectorPage(page).Resize(new PageRequest(new ImGearRectangle(x, y, width, height)));
        }

        private static ImGearVectorPage ToVectorPage(ImGearPage page)
        {
            ImGearVectorPage vectorPage = page as ImGearVectorPage;
            if (vectorPage == null)
                ImGearException.ThrowError(ImGearErrorCodes.NOT_SUPPORTED, "The stand-in SDK rotates and crops vector pages only.");
            return vectorPage;
        }
    }
}
