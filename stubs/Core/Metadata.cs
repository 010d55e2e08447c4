// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): metadata trees, their leaves and the tag numbers the library names.
using System.Collections.Generic;
using ImageGear.Formats;

namespace ImageGear.Core
{
    /// <summary>
    /// A node of a metadata tree, identified by its format and its tag within that format.
    /// </summary>
    public abstract class ImGearMetadataNode
    {
        protected ImGearMetadataNode(ImGearMetadataFormats format, int tag)
        {
            Format = format;
            Tag = tag;
        }

        public ImGearMetadataFormats Format { get; private set; }

        public int Tag { get; private set; }

        /// <summary>
        /// A node of the same format and tag that belongs to no tree.
        /// </summary>
        public abstract ImGearMetadataNode Clone();
    }

    /// <summary>
    /// A node that holds other nodes.
    /// </summary>
    public class ImGearMetadataTree : ImGearMetadataNode
    {
        private readonly ImGearMetadataNodeList children = new ImGearMetadataNodeList();

        public ImGearMetadataTree(ImGearMetadataFormats format, int tag)
            : base(format, tag)
        {
        }

        public ImGearMetadataNodeList Children
        {
            get { return children; }
        }

        /// <summary>
        /// A copy of the tree with a clone of every child.
        /// </summary>
        public override ImGearMetadataNode Clone()
        {
            ImGearMetadataTree copy = new ImGearMetadataTree(Format, Tag);
            foreach (ImGearMetadataNode child in children)
            {
                copy.Children.Add(child.Clone());
            }
            return copy;
        }
    }

    /// <summary>
    /// The children of a tree, in the order they were added.
    /// </summary>
    public class ImGearMetadataNodeList : List<ImGearMetadataNode>
    {
        /// <summary>
        /// The first child with the tag, or null.
        /// </summary>
        public ImGearMetadataNode LookUp(int tag)
        {
            foreach (ImGearMetadataNode node in this)
            {
                if (node.Tag == tag)
                {
                    return node;
                }
            }
            return null;
        }

        public ImGearMetadataNode LookUp(ImGearTIFTagIDs tag)
        {
            return LookUp((int)tag);
        }
    }

    /// <summary>
    /// A node that holds a value, with the type it had in the file and the hidden flag it was
    /// given.
    /// </summary>
    public class ImGearMetadataLeaf : ImGearMetadataNode
    {
        public ImGearMetadataLeaf(ImGearMetadataFormats format, int tag, object data, ImGearNativeDataTypes nativeType, bool hidden)
            : base(format, tag)
        {
            Data = data;
            NativeType = nativeType;
            Hidden = hidden;
        }

        public object Data { get; set; }

        public ImGearNativeDataTypes NativeType { get; set; }

        public bool Hidden { get; private set; }

        /// <summary>
        /// A leaf with the same value; an array value is shared, not copied.
        /// </summary>
        public override ImGearMetadataNode Clone()
        {
            return new ImGearMetadataLeaf(Format, Tag, Data, NativeType, Hidden);
        }
    }

    public enum ImGearNativeDataTypes
    {
        Unknown,
        String,
        UnsignedShort,
        UnsignedInt,
        Short,
        Int,
        ByteArray,
        Float
    }

    /// <summary>
    /// IPTC record numbers, as the IPTC-IIM standard gives them.
    /// </summary>
    public enum ImGearIPTCRecordTags
    {
        Unknown = 0,
        Envelope = 1,
        Application = 2,
        NewsPhoto = 3,
        PreObjectData = 7,
        ObjectData = 8,
        PostObjectData = 9
    }

    /// <summary>
    /// TIFF tag numbers.
    /// </summary>
    public enum ImGearTIFTagIDs
    {
        /// <summary>
        /// The embedded ICC colour profile.
        /// </summary>
        InterColorProfile = 34675
    }
}
