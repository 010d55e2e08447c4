// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the layout settings of a page display.
namespace ImageGear.Display
{
    /// <summary>
    /// Layout settings of an ImGearPageDisplay.
    /// </summary>
    public class ImGearDisplayLayout
    {
        /// <summary>
        /// How the page is fitted into the view; read again on every zoom computation.
        /// </summary>
        public ImGearFitModes FitMode { get; set; }
    }
}
