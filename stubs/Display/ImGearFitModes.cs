// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): how a display fits its page into the view.
namespace ImageGear.Display
{
    /// <summary>
    /// Fit mode of a display's layout. The default value, 0, fits nothing: the page is shown at
    /// its own size.
    /// </summary>
    public enum ImGearFitModes
    {
        /// <summary>
        /// The whole page is scaled to fit the view, keeping its aspect ratio.
        /// </summary>
        FitBestAll = 1
    }
}
