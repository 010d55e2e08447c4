// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the orders a thumbnail list can be sorted in.
namespace ImageGear.Windows.Forms.Thumbnails
{
    /// <summary>
    /// Order of the items in a thumbnail list.
    /// </summary>
    public enum ImGearSortOptions
    {
        None,
        ByTitle,
        ByDate,
        Custom
    }
}
