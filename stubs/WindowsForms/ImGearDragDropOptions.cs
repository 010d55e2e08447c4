// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): which drag and drop operations a thumbnail list allows.
namespace ImageGear.Windows.Forms.Thumbnails
{
    /// <summary>
    /// Drag and drop operations a thumbnail list takes part in.
    /// </summary>
    public enum ImGearDragDropOptions
    {
        None = 0,
        Drag = 1,
        Drop = 2,
        Both = Drag | Drop
    }
}
