/*
 * Holds static tables of image metadata tags. There is one public array per metadata family. Each
 * MetadataEntry pairs a format code from the private constants with a numeric tag ID and three
 * labels fetched from StringTable by numeric id, and some entries add a fifth argument, true. The
 * class has no methods, so code elsewhere reads the arrays directly. The field initializers run as
 * part of type initialization, with three StringTable.GetString calls per entry, so an exception
 * from any of those calls surfaces as a TypeInitializationException and leaves every table in the
 * class unusable. IDs repeat across formats, so matching on ID alone can return more than one
 * entry.
 */
using System;
using ImageGear.Formats;
using App.Imaging.Conversion;

namespace App.Imaging
{
	/*
	 * For internal use (by product code only)
	 */
	sealed class MetadataTagTables
	{
		/// <summary>
		/// Formats with no ImGearMetadataFormats member are written as cast integers. C# accepts
		/// any int cast to an enum in a constant, so a mistyped number still compiles, and the only
		/// sign is entries carrying a format that matches nothing. The values stay right only while
		/// they equal the library's own ImGearMetadataFormats values. Being private const, they are
		/// folded into the initializers below at compile time and are visible only inside this
		/// class.
		/// </summary>
		private const ImGearMetadataFormats HDPhotoFormat = (ImGearMetadataFormats)20;
		/// <summary>
		/// Tags the eighteen middle entries of HDPhotoRootTags, from ID 18249 through ID 51, and
		/// also the last entry of PhotoshopTags. Code that filters PhotoshopTags by PhotoshopFormat
		/// alone therefore leaves that third entry out. In HDPhotoRootTags, the boundary between
		/// this format and HDPhotoFormat is the only grouping, because IDs are not sorted inside
		/// either run.
		/// </summary>
		private const ImGearMetadataFormats HDPhotoImageFormat = (ImGearMetadataFormats)50;
		/// <summary>
		/// This is one of six constants taken from a named ImGearMetadataFormats member rather than
		/// a cast number. Because it is a constant, a new value for ImGearMetadataFormats.XPS in
		/// the library reaches these tables only after this code is recompiled. Every XPSTags entry
		/// uses it, and no entry in any other table does.
		/// </summary>
		private const ImGearMetadataFormats XpsFormat = ImGearMetadataFormats.XPS;
		/// <summary>
		/// Every ExifTags entry uses this format, and no other table does. Each of the three Exif
		/// constants is its own literal and none is computed from another, so changing this value
		/// leaves ExifGpsFormat and ExifInteropFormat as they are.
		/// </summary>
		private const ImGearMetadataFormats ExifFormat = (ImGearMetadataFormats)1100;
		/// <summary>
		/// Used by all thirty-one ExifGPSTags entries and nowhere else. ExifGPSTags and
		/// ExifInteropTags both contain IDs 1 and 2, so this value has to differ from
		/// ExifInteropFormat for the format field to tell those entries apart.
		/// </summary>
		private const ImGearMetadataFormats ExifGpsFormat = (ImGearMetadataFormats)1101;
		/// <summary>
		/// Used only by the five ExifInteropTags entries. If this value equalled ExifGpsFormat, the
		/// entries with IDs 1 and 2 in the two tables would carry the same format and ID, and
		/// nothing but their labels would distinguish them.
		/// </summary>
		private const ImGearMetadataFormats ExifInteropFormat = (ImGearMetadataFormats)1102;
		/// <summary>
		/// Tags the first fourteen IPTCTags entries, which run from ID 0 to ID 122. Like the four
		/// IIM constants after it, it comes from a named library member, so its value follows
		/// ImGearMetadataFormats at compile time with no literal to keep in step.
		/// </summary>
		private const ImGearMetadataFormats IimEnvelopeFormat = ImGearMetadataFormats.IPTCEnvelope;
		/// <summary>
		/// Tags the largest IPTCTags block, which sits between the envelope and pre-object blocks
		/// and runs from ID 0 to ID 202. An entry added under this format has to go inside that
		/// block, in ascending ID position, to keep the per-format grouping and ordering the table
		/// relies on.
		/// </summary>
		private const ImGearMetadataFormats IimApplicationFormat = ImGearMetadataFormats.IPTCApplication;
		/// <summary>
		/// Tags four IPTCTags entries, IDs 10, 20, 90 and 95. All four use the layout that opens
		/// with StringTable id 1120687521 and closes with 1120687523. Their middle label ids are
		/// 1120687599, 1120687598, 1120687601 and 1120687600, which match the middle labels of the
		/// application entries for IDs 10, 12, 15 and 20 in that order.
		/// </summary>
		private const ImGearMetadataFormats IimPreObjectFormat = ImGearMetadataFormats.IPTCPreObjectData;
		/// <summary>
		/// Tags exactly one IPTCTags entry, ID 10. Its middle label id, 1120687603, is the same
		/// middle label id used by the application entry for ID 22, so the label alone does not
		/// identify which IIM format an entry belongs to.
		/// </summary>
		private const ImGearMetadataFormats IimObjectFormat = ImGearMetadataFormats.IPTCObjectData;
		/// <summary>
		/// Tags the final IPTCTags entry only, ID 10. Its middle label id, 1120687602, is shared
		/// with the application entry for ID 25, so, as with the object format, telling these
		/// entries apart depends on the format rather than on the labels.
		/// </summary>
		private const ImGearMetadataFormats IimPostObjectFormat = ImGearMetadataFormats.IPTCPostObjectData;
		/// <summary>
		/// Tags the first two PhotoshopTags entries and nothing else, and both of them have ID
		/// 1028. A search by this format and ID 1028 therefore matches two entries, and which one
		/// is found first depends on their order in the array.
		/// </summary>
		private const ImGearMetadataFormats PhotoshopFormat = (ImGearMetadataFormats)1121;

		/// <summary>
		/// Thirty-four entries in three runs: twelve under HDPhotoFormat, eighteen under
		/// HDPhotoImageFormat, then four more under HDPhotoFormat. IDs are not ascending overall or
		/// within a run, for example 18249 precedes 18246, so code that needs sorted input cannot
		/// use this array as it stands. The entry for 34675 and most of the 48xxx image entries
		/// pass a fifth argument, true, which the other entries omit. The last four entries end
		/// with label ids that other tables open with: 1120687521 for the IPTCTags layout,
		/// 1120687529 for the first PhotoshopTags entry, 1120687535 for ExifTags, and 1120687528
		/// for the even-ID ExifGPSTags entries.
		/// </summary>
		public static MetadataEntry[] HDPhotoRootTags = new MetadataEntry[] 
		{ 
			new MetadataEntry(HDPhotoFormat, 269, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),   // DocumentName
			new MetadataEntry(HDPhotoFormat, 270, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),    // ImageDescription
			new MetadataEntry(HDPhotoFormat, 271, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),   // Make
			new MetadataEntry(HDPhotoFormat, 272, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),   // Model
			new MetadataEntry(HDPhotoFormat, 285, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),   // PageName
			new MetadataEntry(HDPhotoFormat, 297, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),   // PageNumber
			new MetadataEntry(HDPhotoFormat, 305, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),   // Software
			new MetadataEntry(HDPhotoFormat, 306, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)), // DateTime
			new MetadataEntry(HDPhotoFormat, 315, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),   // Artist
			new MetadataEntry(HDPhotoFormat, 316, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523)), // HostComputer
			new MetadataEntry(HDPhotoFormat, 33432, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)), // Copyright
			new MetadataEntry(HDPhotoFormat, 34675, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true), // ICC profile
			new MetadataEntry(HDPhotoImageFormat, 18249, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(HDPhotoImageFormat, 18246, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),    // Rating
			new MetadataEntry(HDPhotoImageFormat, 48258, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48129, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48130, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48131, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48132, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48256, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48257, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48258, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48259, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48320, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48321, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48322, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48323, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48324, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 48325, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687523), true),
			new MetadataEntry(HDPhotoImageFormat, 51, StringTable.GetString(1120687527), StringTable.GetString(1120687532), StringTable.GetString(1120687526)),
			new MetadataEntry(HDPhotoFormat, 33723, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687521)), // IPTC
			new MetadataEntry(HDPhotoFormat, 34377, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687529)), // PhotoShop
			new MetadataEntry(HDPhotoFormat, 34665, StringTable.GetString(1120687533), StringTable.GetString(1120687520), StringTable.GetString(1120687535)), // EXIF(Root)
			new MetadataEntry(HDPhotoFormat, 34853, StringTable.GetString(1120687527), StringTable.GetString(1120687523), StringTable.GetString(1120687528)) // GPS(..)
		};

		/// <summary>
		/// All entries are under ExifFormat, in ascending ID order with gaps. Up to 36867 they
		/// alternate between a layout opening with StringTable id 1120687535 and one opening
		/// with StringTable id 1120687531. From 36868 on, every entry uses the first layout. Only
		/// the 40965 entry ends with label id 1120687536, an id that ExifInteropTags also opens
		/// with, so that entry ties the two tables by label id.
		/// </summary>
		public static MetadataEntry[] ExifTags = new MetadataEntry[]
		{
			new MetadataEntry(ExifFormat, 33434, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 33437, StringTable.GetString(1120687531), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifFormat, 34850, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 34852, StringTable.GetString(1120687531), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifFormat, 34855, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 34856, StringTable.GetString(1120687531), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifFormat, 36864, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 36867, StringTable.GetString(1120687531), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifFormat, 36868, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37121, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37122, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37377, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37378, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37379, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37380, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37381, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37382, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37383, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37384, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37385, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37386, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37396, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37500, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37510, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37520, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37521, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 37522, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 40960, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 40961, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 40962, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 40963, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 40964, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 40965, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687536)),
			new MetadataEntry(ExifFormat, 41483, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41484, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41486, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41487, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41488, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41492, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41493, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41495, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41728, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41729, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41730, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41985, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41986, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41987, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41988, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41989, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41990, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41991, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41992, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41993, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41994, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41995, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 41996, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 42016, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifFormat, 59935, StringTable.GetString(1120687535), StringTable.GetString(1120687520), StringTable.GetString(1120687523))
		};

		/// <summary>
		/// There are five entries under ExifInteropFormat in ascending ID order. They alternate a
		/// layout opening with StringTable id 1120687536 and one opening with StringTable id
		/// 1120687518. IDs 1 and 2 also occur in ExifGPSTags under another format, so an ID alone
		/// does not identify an entry.
		/// </summary>
		public static MetadataEntry[] ExifInteropTags = new MetadataEntry[]
		{
			new MetadataEntry(ExifInteropFormat, 1, StringTable.GetString(1120687536), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifInteropFormat, 2, StringTable.GetString(1120687518), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifInteropFormat, 4096, StringTable.GetString(1120687536), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifInteropFormat, 4097, StringTable.GetString(1120687518), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifInteropFormat, 4098, StringTable.GetString(1120687536), StringTable.GetString(1120687520), StringTable.GetString(1120687523))

		};

		/// <summary>
		/// There is one entry for every ID from 0 to 30, 31 in all with no gaps, so index i holds
		/// ID i only while no entry is removed, skipped or reordered. Even IDs use the layout
		/// opening with StringTable id 1120687528, the id the GPS entry in HDPhotoRootTags ends
		/// with. Odd IDs use the layout opening with StringTable id 1120687584.
		/// </summary>
		public static MetadataEntry[] ExifGPSTags = new MetadataEntry[]
		{
			new MetadataEntry(ExifGpsFormat, 0, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 1, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 2, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 3, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 4, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 5, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 6, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 7, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 8, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 9, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 10, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 11, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 12, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 13, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 14, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 15, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 16, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 17, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 18, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 19, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 20, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 21, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 22, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 23, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 24, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 25, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 26, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 27, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 28, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520)),
			new MetadataEntry(ExifGpsFormat, 29, StringTable.GetString(1120687584), StringTable.GetString(1120687520), StringTable.GetString(1120687523)),
			new MetadataEntry(ExifGpsFormat, 30, StringTable.GetString(1120687528), StringTable.GetString(1120687523), StringTable.GetString(1120687520))
		};

		/// <summary>
		/// Entries run through five IIM formats in a fixed order: envelope, application,
		/// pre-object, object, post-object. IDs ascend within each format. The same ID recurs
		/// across formats: 0, 5, 20 and 22 under both envelope and application, and 10 under
		/// application, pre-object, object and post-object. A lookup has to pair format with ID.
		/// Two layouts appear, one opening with StringTable id 1120687523 and one opening with
		/// StringTable id 1120687521. The second uses the id the IPTC entry in HDPhotoRootTags
		/// ends with.
		/// </summary>
		public static MetadataEntry[] IPTCTags = new MetadataEntry[]
		{
			new MetadataEntry(IimEnvelopeFormat, 0, StringTable.GetString(1120687521), StringTable.GetString(1120687585), StringTable.GetString(1120687523)),
			new MetadataEntry(IimEnvelopeFormat, 5, StringTable.GetString(1120687521), StringTable.GetString(1120687584), StringTable.GetString(1120687523)),
			new MetadataEntry(IimEnvelopeFormat, 20, StringTable.GetString(1120687523), StringTable.GetString(1120687587), StringTable.GetString(1120687520)),
			new MetadataEntry(IimEnvelopeFormat, 22, StringTable.GetString(1120687521), StringTable.GetString(1120687587), StringTable.GetString(1120687523)),
			new MetadataEntry(IimEnvelopeFormat, 30, StringTable.GetString(1120687523), StringTable.GetString(1120687586), StringTable.GetString(1120687520)),
			new MetadataEntry(IimEnvelopeFormat, 40, StringTable.GetString(1120687521), StringTable.GetString(1120687586), StringTable.GetString(1120687523)),
			new MetadataEntry(IimEnvelopeFormat, 50, StringTable.GetString(1120687523), StringTable.GetString(1120687589), StringTable.GetString(1120687520)),
			new MetadataEntry(IimEnvelopeFormat, 60, StringTable.GetString(1120687521), StringTable.GetString(1120687589), StringTable.GetString(1120687523)),
			new MetadataEntry(IimEnvelopeFormat, 70, StringTable.GetString(1120687523), StringTable.GetString(1120687588), StringTable.GetString(1120687520)),
			new MetadataEntry(IimEnvelopeFormat, 80, StringTable.GetString(1120687523), StringTable.GetString(1120687591), StringTable.GetString(1120687520)),
			new MetadataEntry(IimEnvelopeFormat, 90, StringTable.GetString(1120687523), StringTable.GetString(1120687590), StringTable.GetString(1120687520)),
			new MetadataEntry(IimEnvelopeFormat, 100, StringTable.GetString(1120687523), StringTable.GetString(1120687593), StringTable.GetString(1120687520)),
			new MetadataEntry(IimEnvelopeFormat, 120, StringTable.GetString(1120687523), StringTable.GetString(1120687592), StringTable.GetString(1120687520)),
			new MetadataEntry(IimEnvelopeFormat, 122, StringTable.GetString(1120687523), StringTable.GetString(1120687595), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 0, StringTable.GetString(1120687521), StringTable.GetString(1120687588), StringTable.GetString(1120687523)),
			new MetadataEntry(IimApplicationFormat, 3, StringTable.GetString(1120687523), StringTable.GetString(1120687594), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 4, StringTable.GetString(1120687521), StringTable.GetString(1120687591), StringTable.GetString(1120687523)),
			new MetadataEntry(IimApplicationFormat, 5, StringTable.GetString(1120687523), StringTable.GetString(1120687597), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 7, StringTable.GetString(1120687521), StringTable.GetString(1120687590), StringTable.GetString(1120687523)),
			new MetadataEntry(IimApplicationFormat, 8, StringTable.GetString(1120687523), StringTable.GetString(1120687596), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 10, StringTable.GetString(1120687523), StringTable.GetString(1120687599), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 12, StringTable.GetString(1120687523), StringTable.GetString(1120687598), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 15, StringTable.GetString(1120687523), StringTable.GetString(1120687601), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 20, StringTable.GetString(1120687523), StringTable.GetString(1120687600), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 22, StringTable.GetString(1120687523), StringTable.GetString(1120687603), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 25, StringTable.GetString(1120687523), StringTable.GetString(1120687602), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 26, StringTable.GetString(1120687523), StringTable.GetString(1120687605), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 27, StringTable.GetString(1120687523), StringTable.GetString(1120687604), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 30, StringTable.GetString(1120687523), StringTable.GetString(1120687607), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 35, StringTable.GetString(1120687523), StringTable.GetString(1120687606), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 37, StringTable.GetString(1120687523), StringTable.GetString(1120687609), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 38, StringTable.GetString(1120687523), StringTable.GetString(1120687608), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 40, StringTable.GetString(1120687523), StringTable.GetString(1120687611), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 42, StringTable.GetString(1120687523), StringTable.GetString(1120687610), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 45, StringTable.GetString(1120687523), StringTable.GetString(1120687613), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 47, StringTable.GetString(1120687523), StringTable.GetString(1120687612), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 50, StringTable.GetString(1120687523), StringTable.GetString(1120687615), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 55, StringTable.GetString(1120687523), StringTable.GetString(1120687614), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 60, StringTable.GetString(1120687523), StringTable.GetString(1120687553), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 62, StringTable.GetString(1120687523), StringTable.GetString(1120687552), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 63, StringTable.GetString(1120687523), StringTable.GetString(1120687555), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 65, StringTable.GetString(1120687523), StringTable.GetString(1120687554), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 70, StringTable.GetString(1120687523), StringTable.GetString(1120687557), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 75, StringTable.GetString(1120687523), StringTable.GetString(1120687556), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 80, StringTable.GetString(1120687523), StringTable.GetString(1120687559), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 85, StringTable.GetString(1120687523), StringTable.GetString(1120687558), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 90, StringTable.GetString(1120687523), StringTable.GetString(1120687561), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 92, StringTable.GetString(1120687523), StringTable.GetString(1120687560), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 95, StringTable.GetString(1120687523), StringTable.GetString(1120687563), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 100, StringTable.GetString(1120687523), StringTable.GetString(1120687562), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 101, StringTable.GetString(1120687523), StringTable.GetString(1120687565), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 103, StringTable.GetString(1120687523), StringTable.GetString(1120687564), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 105, StringTable.GetString(1120687523), StringTable.GetString(1120687567), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 110, StringTable.GetString(1120687523), StringTable.GetString(1120687566), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 115, StringTable.GetString(1120687523), StringTable.GetString(1120687569), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 116, StringTable.GetString(1120687523), StringTable.GetString(1120687568), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 118, StringTable.GetString(1120687523), StringTable.GetString(1120687571), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 120, StringTable.GetString(1120687523), StringTable.GetString(1120687570), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 122, StringTable.GetString(1120687523), StringTable.GetString(1120687573), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 125, StringTable.GetString(1120687523), StringTable.GetString(1120687572), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 130, StringTable.GetString(1120687521), StringTable.GetString(1120687593), StringTable.GetString(1120687523)),
			new MetadataEntry(IimApplicationFormat, 131, StringTable.GetString(1120687523), StringTable.GetString(1120687575), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 135, StringTable.GetString(1120687521), StringTable.GetString(1120687592), StringTable.GetString(1120687523)),
			new MetadataEntry(IimApplicationFormat, 150, StringTable.GetString(1120687523), StringTable.GetString(1120687574), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 151, StringTable.GetString(1120687521), StringTable.GetString(1120687595), StringTable.GetString(1120687523)),
			new MetadataEntry(IimApplicationFormat, 152, StringTable.GetString(1120687523), StringTable.GetString(1120687577), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 153, StringTable.GetString(1120687521), StringTable.GetString(1120687594), StringTable.GetString(1120687523)),
			new MetadataEntry(IimApplicationFormat, 154, StringTable.GetString(1120687523), StringTable.GetString(1120687576), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 200, StringTable.GetString(1120687521), StringTable.GetString(1120687597), StringTable.GetString(1120687523)),
			new MetadataEntry(IimApplicationFormat, 201, StringTable.GetString(1120687523), StringTable.GetString(1120687579), StringTable.GetString(1120687520)),
			new MetadataEntry(IimApplicationFormat, 202, StringTable.GetString(1120687521), StringTable.GetString(1120687596), StringTable.GetString(1120687523)),
			new MetadataEntry(IimPreObjectFormat, 10, StringTable.GetString(1120687521), StringTable.GetString(1120687599), StringTable.GetString(1120687523)),
			new MetadataEntry(IimPreObjectFormat, 20, StringTable.GetString(1120687521), StringTable.GetString(1120687598), StringTable.GetString(1120687523)),
			new MetadataEntry(IimPreObjectFormat, 90, StringTable.GetString(1120687521), StringTable.GetString(1120687601), StringTable.GetString(1120687523)),
			new MetadataEntry(IimPreObjectFormat, 95, StringTable.GetString(1120687521), StringTable.GetString(1120687600), StringTable.GetString(1120687523)),
			new MetadataEntry(IimObjectFormat, 10, StringTable.GetString(1120687521), StringTable.GetString(1120687603), StringTable.GetString(1120687523)),
			new MetadataEntry(IimPostObjectFormat, 10, StringTable.GetString(1120687521), StringTable.GetString(1120687602), StringTable.GetString(1120687523))
		};

		/// <summary>
		/// The labels chain from one entry to the next. The first entry opens with StringTable id
		/// 1120687529, the id the PhotoShop entry in HDPhotoRootTags ends with, and it ends with
		/// 1120687605, which both later entries open with. The two ID 1028 entries differ only in
		/// their three labels. The third entry is under HDPhotoImageFormat, not PhotoshopFormat, so
		/// selecting this table's entries by format returns either two entries or one, never all
		/// three.
		/// </summary>
		public static MetadataEntry[] PhotoshopTags = new MetadataEntry[]
		{
			new MetadataEntry(PhotoshopFormat, 1028, StringTable.GetString(1120687529), StringTable.GetString(1120687578), StringTable.GetString(1120687605)),
			new MetadataEntry(PhotoshopFormat, 1028, StringTable.GetString(1120687605), StringTable.GetString(1120687581), StringTable.GetString(1120687523)),
			new MetadataEntry(HDPhotoImageFormat, 53, StringTable.GetString(1120687605), StringTable.GetString(1120687580), StringTable.GetString(1120687520))
		};

		/// <summary>
		/// Holds zero entries, which is not the same as null. Enumerating it yields nothing and its
		/// Length is 0, while indexing it at any position throws IndexOutOfRangeException. Code
		/// that combines or searches all the tables passes over it without a null check.
		/// </summary>
		public static MetadataEntry[] XMPTags = new MetadataEntry[0];

		/// <summary>
		/// Sixteen entries cover IDs 64 through 79, contiguous and ascending, so index i has ID 64
		/// + i; for example, index 9 is ID 73. Twelve entries open and close with StringTable
		/// id 1120687523 and vary only in the middle label. IDs 73, 75, 77 and 79 instead open and
		/// close with StringTable id 1120687520 and take their middle label from StringTable.
		/// </summary>
		public static MetadataEntry[] XPSTags = new MetadataEntry[]
		{
			new MetadataEntry(XpsFormat, 64, StringTable.GetString(1120687523), StringTable.GetString(1120687604), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 65, StringTable.GetString(1120687523), StringTable.GetString(1120687607), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 66, StringTable.GetString(1120687523), StringTable.GetString(1120687606), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 67, StringTable.GetString(1120687523), StringTable.GetString(1120687609), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 68, StringTable.GetString(1120687523), StringTable.GetString(1120687608), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 69, StringTable.GetString(1120687523), StringTable.GetString(1120687611), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 70, StringTable.GetString(1120687523), StringTable.GetString(1120687610), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 71, StringTable.GetString(1120687523), StringTable.GetString(1120687613), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 72, StringTable.GetString(1120687523), StringTable.GetString(1120687612), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 73, StringTable.GetString(1120687520), StringTable.GetString(1120687583), StringTable.GetString(1120687520)),
			new MetadataEntry(XpsFormat, 74, StringTable.GetString(1120687523), StringTable.GetString(1120687615), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 75, StringTable.GetString(1120687520), StringTable.GetString(1120687582), StringTable.GetString(1120687520)),
			new MetadataEntry(XpsFormat, 76, StringTable.GetString(1120687523), StringTable.GetString(1120687614), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 77, StringTable.GetString(1120687520), StringTable.GetString(1120687393), StringTable.GetString(1120687520)),
			new MetadataEntry(XpsFormat, 78, StringTable.GetString(1120687523), StringTable.GetString(1120687491), StringTable.GetString(1120687523)),
			new MetadataEntry(XpsFormat, 79, StringTable.GetString(1120687520), StringTable.GetString(1120687392), StringTable.GetString(1120687520))
		};
	}
}
