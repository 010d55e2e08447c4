// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): a file on the local disk to load from.
using System.IO;

namespace ImageGear.Core
{
    public class ImGearLocalFile
    {
        public ImGearLocalFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        /// <summary>
        /// A new read-only stream over the file, which the caller closes.
        /// </summary>
        public Stream OpenToRead()
        {
            return new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
