// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): a file chosen for loading, with its detected format.
using ImageGear.Core;
using ImageGear.Formats;

namespace ImageGear.Windows.Forms
{
    /// <summary>
    /// A file to load together with the format it was detected as.
    /// </summary>
    public class ImGearLoadingSelection
    {
        public ImGearLoadingSelection(ImGearLocalFile file, ImGearFormats format)
        {
            File = file;
            Format = format;
        }

        public ImGearLocalFile File { get; private set; }

        public ImGearFormats Format { get; private set; }
    }
}
