using App.Imaging;
using App.Imaging.Conversion;
using ImageGear.Core;
using ImageGear.Formats;
using Xunit;

namespace ImageGear.WPF.Tests
{
    public class MetadataTests
    {
        [Fact]
        public void ColorSpaceKeysCompareByValue()
        {
            ColorSpaceKey key = new ColorSpaceKey(ImGearColorSpaceIDs.RGB, 3, 8);
            ColorSpaceKey nullKey = null;

            Assert.True(key == new ColorSpaceKey(ImGearColorSpaceIDs.RGB, 3, 8));
            Assert.True(key != new ColorSpaceKey(ImGearColorSpaceIDs.RGB, 3, 16));
            Assert.True(key != new ColorSpaceKey(ImGearColorSpaceIDs.RGB, 4, 8));
            Assert.True(key != new ColorSpaceKey(ImGearColorSpaceIDs.I, 3, 8));
            Assert.True(nullKey == null);
            Assert.False(key == null);
            Assert.False(null == key);
            Assert.True(key.Equals(new ColorSpaceKey(ImGearColorSpaceIDs.RGB, 3, 8)));
            Assert.False(key.Equals("RGB"));
        }

        [Fact]
        public void EntryKeepsItsKeyOrBuildsOneAroundTheIndex()
        {
            Assert.Equal("key", new MetadataEntry(ImGearMetadataFormats.XPS, 7, "name", "key", "description").Key());
            Assert.Equal(StringTable.GetString(1120687521) + "7" + StringTable.GetString(1120687522),
                new MetadataEntry(ImGearMetadataFormats.XPS, 7, "name", string.Empty, "description").Key());
        }

        [Fact]
        public void EveryTagTableLoads()
        {
            MetadataEntry[][] tables =
            {
                MetadataTagTables.HDPhotoRootTags, MetadataTagTables.ExifTags, MetadataTagTables.ExifInteropTags,
                MetadataTagTables.ExifGPSTags, MetadataTagTables.IPTCTags, MetadataTagTables.PhotoshopTags,
                MetadataTagTables.XMPTags, MetadataTagTables.XPSTags
            };
            foreach (MetadataEntry[] table in tables)
                Assert.NotNull(table);
            Assert.Equal(16, MetadataTagTables.XPSTags.Length);
            Assert.Equal(79, MetadataTagTables.XPSTags[15].Index());
        }
    }
}
