/*
 * Tests the library's metadata helpers through reflection. Colour space keys must compare by
 * value, including null operands. A metadata entry must keep a given key, or build one around its
 * index when the key is empty. Every tag table field must be set, and the XPS table's size and
 * last index are checked.
 */
using System.Collections.Generic;
using ImageGear.Core;
using ImageGear.Formats;
using Xunit;

namespace ImageGear.WPF.Tests
{
    public class MetadataTests
    {
        private static object Key(ImGearColorSpaceIDs colorSpace, int layout, int depth)
        {
            // The three arguments are the values a key compares on: changing any one of them makes
            // the keys unequal below.
            return Internal.Create("App.Imaging.ColorSpaceKey", colorSpace, layout, depth);
        }

        private static bool Same(object left, object right)
        {
            // The == operator compiles to the static op_Equality, so calling that directly lets
            // null operands reach the operator itself.
            return (bool)Internal.CallStatic("App.Imaging.ColorSpaceKey", "op_Equality", left, right);
        }

        [Fact]
        public void ColorSpaceKeysCompareByValue()
        {
            object key = Key(ImGearColorSpaceIDs.RGB, 3, 8);

            Assert.True(Same(key, Key(ImGearColorSpaceIDs.RGB, 3, 8)));
            Assert.False(Same(key, Key(ImGearColorSpaceIDs.RGB, 3, 16)));
            Assert.False(Same(key, Key(ImGearColorSpaceIDs.RGB, 4, 8)));
            Assert.False(Same(key, Key(ImGearColorSpaceIDs.I, 3, 8)));
            Assert.True(Same(null, null));
            Assert.False(Same(key, null));
            Assert.False(Same(null, key));
            // Equals is checked separately from ==; a value of another type, such as a string, is
            // never equal to a key.
            Assert.True(key.Equals(Key(ImGearColorSpaceIDs.RGB, 3, 8)));
            Assert.False(key.Equals("RGB"));
        }

        [Fact]
        public void EntryKeepsItsKeyOrBuildsOneAroundTheIndex()
        {
            object named = Internal.Create("App.Imaging.MetadataEntry", ImGearMetadataFormats.XPS, 7, "name", "key", "description");
            object unnamed = Internal.Create("App.Imaging.MetadataEntry", ImGearMetadataFormats.XPS, 7, "name", string.Empty, "description");

            Assert.Equal("key", Internal.Call(named, "Key"));
            // With an empty key, the entry builds one from the index 7 written as text between two
            // entries of the library's string table.
            Assert.Equal(Text(1120687521) + "7" + Text(1120687522), Internal.Call(unnamed, "Key"));
        }

        [Fact]
        public void EveryTagTableLoads()
        {
            string[] tables = { "HDPhotoRootTags", "ExifTags", "ExifInteropTags", "ExifGPSTags", "IPTCTags", "PhotoshopTags", "XMPTags", "XPSTags" };
            foreach (string table in tables)
                Assert.NotNull(Internal.StaticField("App.Imaging.MetadataTagTables", table));

            object[] xpsTags = (object[])Internal.StaticField("App.Imaging.MetadataTagTables", "XPSTags");
            Assert.Equal(16, xpsTags.Length);
            // The sixteenth entry carries index 79, so an entry's index and its position in the
            // table differ.
            Assert.Equal(79, Internal.Call(xpsTags[15], "Index"));
        }

        private static string Text(int id)
        {
            // Fetches an entry of the library's string table by its id.
            return (string)Internal.CallStatic("App.Imaging.Conversion.StringTable", "GetString", id);
        }
    }
}
