/*
 * Holds one metadata item's format, index, name, key, description and hidden flag, all fixed at
 * construction and read back through accessor methods.
 */
using ImageGear.Formats;
using App.Imaging.Conversion;

namespace App.Imaging
{
    internal sealed class MetadataEntry
    {
        private int index;
        private bool isHidden;
        private string description;
        private ImGearMetadataFormats format;
        private string name;
        private string key;

        public MetadataEntry(ImGearMetadataFormats format, int index, string name, string key, string description, bool isHidden)
        {
            this.index = index;
            this.name = name;
            this.key = key;
            this.description = description;
            this.format = format;
            this.isHidden = isHidden;
        }

        /// <summary>
        /// Entries made with this overload are never hidden.
        /// </summary>
        public MetadataEntry(ImGearMetadataFormats format, int index, string name, string key, string description) : this(format, index, name, key, description, false)
        {
        }

        public string Name()
        {
            return name;
        }

        public ImGearMetadataFormats Format()
        {
            return format;
        }

        public bool IsHidden()
        {
            return isHidden;
        }

        public string Key()
        {
            string result;

            // A null key passes this test and is returned as null. Only an empty key falls through
            // to a key built from two StringTable strings with the index between them, so index 3
            // yields the first string, then "3", then the second.
            if (key != string.Empty)
            {
                return key;
            }
            else
            {
                result = StringTable.GetString(1120687521);
                result += index.ToString();
                result += StringTable.GetString(1120687522);
                return result;
            }
        }

        public int Index()
        {
            return index;
        }

        public string Description()
        {
            return description;
        }
    }
}
