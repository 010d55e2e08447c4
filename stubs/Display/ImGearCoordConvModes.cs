// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the directions of a coordinate conversion.
namespace ImageGear.Display
{
    /// <summary>
    /// Direction in which ImGearPageDisplay.ConvertCoordinates maps points.
    /// </summary>
    public enum ImGearCoordConvModes
    {
        /// <summary>
        /// From the view's client pixels to page pixels.
        /// </summary>
        FromViewToLogical,

        /// <summary>
        /// From page pixels to the view's client pixels.
        /// </summary>
        FromLogicalToView
    }
}
