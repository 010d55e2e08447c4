// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): format identifiers, saving modes and the named parameters of a format filter.
using System.Collections.Generic;

namespace ImageGear.Formats
{
    /// <summary>
    /// The formats a filter can stand for.
    /// </summary>
    public enum ImGearFormats
    {
        None = 0,
        XPS = 1,
        HDPhoto = 50
    }

    public enum ImGearCompressions
    {
        /// <summary>
        /// Left to the filter.
        /// </summary>
        AUTO = 0,
        NONE = 1
    }

    /// <summary>
    /// How a saved page meets the pages already in the stream.
    /// </summary>
    public enum ImGearSavingModes
    {
        /// <summary>
        /// The stream holds only what is saved.
        /// </summary>
        OVERWRITE = 0,

        /// <summary>
        /// Added after the existing pages.
        /// </summary>
        APPEND = 1,

        /// <summary>
        /// Inserted before the existing page at the index.
        /// </summary>
        INSERT = 2,

        /// <summary>
        /// Put in place of the existing page at the index.
        /// </summary>
        REPLACE = 3
    }

    /// <summary>
    /// The kinds of metadata a node holds. The values are the ones the library's tag tables
    /// write as numbers.
    /// </summary>
    public enum ImGearMetadataFormats
    {
        Unknown = 0,

        /// <summary>
        /// A group of IPTC records.
        /// </summary>
        IPTC = 1,
        XPS = 63,
        IPTCEnvelope = 1108,
        IPTCApplication = 1109,
        IPTCNewsPhoto = 1110,
        IPTCPreObjectData = 1111,
        IPTCObjectData = 1112,
        IPTCPostObjectData = 1113
    }

    /// <summary>
    /// General save options, beside a filter's own format options.
    /// </summary>
    public class ImGearSaveOptions
    {
    }

    /// <summary>
    /// A named setting of a format filter. The value can be replaced.
    /// </summary>
    public class ImGearControlParameter
    {
        public ImGearControlParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; set; }
    }

    public class ImGearFormatParameters
    {
        private readonly List<ImGearControlParameter> parameters = new List<ImGearControlParameter>();

        public void Add(ImGearControlParameter parameter)
        {
            parameters.Add(parameter);
        }

        /// <summary>
        /// The first parameter of that name, or null.
        /// </summary>
        public ImGearControlParameter GetByName(string name)
        {
            foreach (ImGearControlParameter parameter in parameters)
            {
                if (parameter.Name == name)
                {
                    return parameter;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A format filter as the application sees it.
    /// </summary>
    public interface IImGearFormat
    {
        ImGearFormats ID { get; }

        ImGearFormatParameters Parameters { get; }
    }
}
