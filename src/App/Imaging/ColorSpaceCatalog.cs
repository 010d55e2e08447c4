/*
 * Holds one shared ColorSpaceKey for each combination of color space ID, layout value and depth
 * that callers compare against. ColorSpaceKey compares by value, so a newly built key with the
 * same three numbers matches one of these fields even though it is a different object.
 */
using ImageGear.Core;

namespace App.Imaging
{
    internal sealed class ColorSpaceCatalog
    {
        /// <summary>
        /// These four keys share the IP ID and layout 1 and differ only in depth (1, 2, 4 or 8), so
        /// no two of them compare equal.
        /// </summary>
        internal static ColorSpaceKey Space3Layout1Depth1 = new ColorSpaceKey(ImGearColorSpaceIDs.IP, 1, 1);
        internal static ColorSpaceKey Space3Layout1Depth2 = new ColorSpaceKey(ImGearColorSpaceIDs.IP, 1, 2);
        internal static ColorSpaceKey Space3Layout1Depth4 = new ColorSpaceKey(ImGearColorSpaceIDs.IP, 1, 4);
        internal static ColorSpaceKey Space3Layout1Depth8 = new ColorSpaceKey(ImGearColorSpaceIDs.IP, 1, 8);
        /// <summary>
        /// The I ID at layout 1 covers the same depths, plus 16.
        /// </summary>
        internal static ColorSpaceKey Space2Layout1Depth1 = new ColorSpaceKey(ImGearColorSpaceIDs.I, 1, 1);
        internal static ColorSpaceKey Space2Layout1Depth2 = new ColorSpaceKey(ImGearColorSpaceIDs.I, 1, 2);
        internal static ColorSpaceKey Space2Layout1Depth4 = new ColorSpaceKey(ImGearColorSpaceIDs.I, 1, 4);
        internal static ColorSpaceKey Space2Layout1Depth8 = new ColorSpaceKey(ImGearColorSpaceIDs.I, 1, 8);
        internal static ColorSpaceKey Space2Layout1Depth16 = new ColorSpaceKey(ImGearColorSpaceIDs.I, 1, 16);
        /// <summary>
        /// RGB keys use layout 3 at depths 8 and 16.
        /// </summary>
        internal static ColorSpaceKey Space1Layout3Depth8 = new ColorSpaceKey(ImGearColorSpaceIDs.RGB, 3, 8);
        internal static ColorSpaceKey Space1Layout3Depth16 = new ColorSpaceKey(ImGearColorSpaceIDs.RGB, 3, 16);
        /// <summary>
        /// From here on the IDs are cast from integers, so each key holds the written value whether
        /// or not the enum defines a member for it. The number in each field name matches its cast.
        /// </summary>
        internal static ColorSpaceKey Space257Layout4Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)257, 4, 8);
        internal static ColorSpaceKey Space257Layout4Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)257, 4, 16);
        internal static ColorSpaceKey Space513Layout4Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)513, 4, 8);
        internal static ColorSpaceKey Space513Layout4Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)513, 4, 16);
        internal static ColorSpaceKey Space9Layout4Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)9, 4, 8);
        internal static ColorSpaceKey Space9Layout4Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)9, 4, 16);
        internal static ColorSpaceKey Space1033Layout5Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)1033, 5, 8);
        internal static ColorSpaceKey Space1033Layout5Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)1033, 5, 16);
        /// <summary>
        /// ID 1024 appears with every layout from 3 through 9 at depth 8, and the next block
        /// repeats those seven layouts at depth 16, giving fourteen keys in all.
        /// </summary>
        internal static ColorSpaceKey Space1024Layout3Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 3, 8);
        internal static ColorSpaceKey Space1024Layout4Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 4, 8);
        internal static ColorSpaceKey Space1024Layout5Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 5, 8);
        internal static ColorSpaceKey Space1024Layout6Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 6, 8);
        internal static ColorSpaceKey Space1024Layout7Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 7, 8);
        internal static ColorSpaceKey Space1024Layout8Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 8, 8);
        internal static ColorSpaceKey Space1024Layout9Depth8 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 9, 8);
        /// <summary>
        /// For example, Space1024Layout5Depth16 and Space1024Layout5Depth8 differ only in depth, so
        /// == returns false between them.
        /// </summary>
        internal static ColorSpaceKey Space1024Layout3Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 3, 16);
        internal static ColorSpaceKey Space1024Layout4Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 4, 16);
        internal static ColorSpaceKey Space1024Layout5Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 5, 16);
        internal static ColorSpaceKey Space1024Layout6Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 6, 16);
        internal static ColorSpaceKey Space1024Layout7Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 7, 16);
        internal static ColorSpaceKey Space1024Layout8Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 8, 16);
        internal static ColorSpaceKey Space1024Layout9Depth16 = new ColorSpaceKey((ImGearColorSpaceIDs)1024, 9, 16);
    }
}
