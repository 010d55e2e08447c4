/*
 * Translates WPF PixelFormat values to ColorSpaceKey descriptors and back, using a correspondence
 * table built in the constructor. A second table redirects formats the first table lacks to a
 * listed substitute. Every lookup scans its table from the last entry to the first, so when a
 * format or descriptor appears twice, the later entry wins. FindDescriptor falls back to fixed
 * descriptors by bit count, while FindFormat returns PixelFormats.Default on no match. The public
 * methods wrap these lookups and report misses through ImGearException.ThrowError.
 */
using System;
using System.Collections;
using System.Windows.Media;
using ImageGear.Core;
using App.Imaging.Conversion;

namespace App.Imaging
{
	internal class PixelFormatMapper
	{
		/// <summary>
		/// Error code passed with every failure report in this class.
		/// </summary>
		private const ImGearErrorCodes ConversionErrorCode = (ImGearErrorCodes)5;

		public PixelFormatMapper()
		{
			// Entry order matters because lookups run backward. BlackWhite resolves to
			// Space2Layout1Depth1, its later entry. Space1Layout3Depth8 resolves back to Rgb24
			// rather than Bgr24.
			this.correspondenceMap = new PixelFormatMapper.DescriptorEntry[]
			{
				new PixelFormatMapper.DescriptorEntry(PixelFormats.BlackWhite, ColorSpaceCatalog.Space3Layout1Depth1),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.BlackWhite, ColorSpaceCatalog.Space2Layout1Depth1),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Gray8, ColorSpaceCatalog.Space2Layout1Depth8),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Gray16, ColorSpaceCatalog.Space2Layout1Depth16),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Bgr24, ColorSpaceCatalog.Space1Layout3Depth8),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Rgb24, ColorSpaceCatalog.Space1Layout3Depth8),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Bgra32, ColorSpaceCatalog.Space257Layout4Depth8),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Pbgra32, ColorSpaceCatalog.Space513Layout4Depth8),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Rgb48, ColorSpaceCatalog.Space1Layout3Depth16),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Rgba64, ColorSpaceCatalog.Space257Layout4Depth16),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Prgba64, ColorSpaceCatalog.Space513Layout4Depth16),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Cmyk32, ColorSpaceCatalog.Space9Layout4Depth8),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Indexed1, ColorSpaceCatalog.Space3Layout1Depth1),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Indexed2, ColorSpaceCatalog.Space3Layout1Depth2),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Indexed4, ColorSpaceCatalog.Space3Layout1Depth4),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Indexed8, ColorSpaceCatalog.Space3Layout1Depth8),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Gray2, ColorSpaceCatalog.Space2Layout1Depth2),
				new PixelFormatMapper.DescriptorEntry(PixelFormats.Gray4, ColorSpaceCatalog.Space2Layout1Depth4)
			};
			// Each target format here is itself listed in correspondenceMap, so a redirected
			// format can then be passed to GetDescriptor.
			this.compatibilityMap = new PixelFormatMapper.FormatPair[]
			{
				new PixelFormatMapper.FormatPair(PixelFormats.Bgr555, PixelFormats.Rgb24),
				new PixelFormatMapper.FormatPair(PixelFormats.Bgr565, PixelFormats.Rgb24),
				new PixelFormatMapper.FormatPair(PixelFormats.Bgr32, PixelFormats.Rgb24),
				new PixelFormatMapper.FormatPair(PixelFormats.Bgr101010, PixelFormats.Rgb48),
				new PixelFormatMapper.FormatPair(PixelFormats.Rgb128Float, PixelFormats.Rgb48),
				new PixelFormatMapper.FormatPair(PixelFormats.Gray32Float, PixelFormats.Gray16),
				new PixelFormatMapper.FormatPair(PixelFormats.Rgba128Float, PixelFormats.Rgba64),
				new PixelFormatMapper.FormatPair(PixelFormats.Prgba128Float, PixelFormats.Prgba64)
			};
		}

		public bool IsSupported(PixelFormat format)
		{
			return null != this.FindDescriptor(format);
		}

		/// <summary>
		/// Formats already supported, including those accepted only by the bit-count fallback in
		/// FindDescriptor, are returned unchanged. Others are redirected, e.g. Bgr32 becomes Rgb24.
		/// </summary>
		internal PixelFormat GetCompatibleFormat(PixelFormat format)
		{
			if (this.IsSupported(format))
			{
				return format;
			}
			int index = this.compatibilityMap.Length;
			while (index-- > 0)
			{
				if (format == this.compatibilityMap[index].SourceFormat)
				{
					return this.compatibilityMap[index].TargetFormat;
				}
			}
			ImGearException.ThrowError(ConversionErrorCode, string.Format(StringTable.GetString(1120687534)));
			return PixelFormats.Default;
		}

		internal ColorSpaceKey NormalizeDescriptor(ColorSpaceKey descriptor)
		{
			ColorSpaceKey result = descriptor;
			// Flag bit 1024 is set for IDs such as 1033 (1024 + 9).
			if (((int)result.ColorSpaceId & 1024) != 0)
			{
				ColorSpaceKey reference = ColorSpaceCatalog.Space1033Layout5Depth8;
				// An ID matching the catalog's five-layout descriptor just takes that descriptor's
				// layout.
				if (reference.ColorSpaceId == result.ColorSpaceId)
				{
					result.layout = reference.layout;
				}
				else
				{
					// The bare flag value 1024 with no other bits is reported as an error.
					if ((int)result.ColorSpaceId == 1024)
					{
						ImGearException.ThrowError(ConversionErrorCode, string.Format(StringTable.GetString(1120687530)));
					}
					// Clamps the layout to the largest layout among table entries whose ID is
					// exactly 1024, starting from 0.
					int maxLayout = 0;
					int index = this.correspondenceMap.Length;
					while (index-- > 0)
					{
						if ((int)this.correspondenceMap[index].Descriptor.ColorSpaceId == 1024)
						{
							maxLayout = Math.Max(maxLayout, this.correspondenceMap[index].Descriptor.layout);
						}
					}
					result.layout = Math.Min(maxLayout, result.layout);
				}
			}
			// The adjusted descriptor must still map back to a listed format, or an error is
			// reported.
			if (this.FindFormat(result) == PixelFormats.Default)
			{
				ImGearException.ThrowError(ConversionErrorCode, string.Format(StringTable.GetString(1120687533)));
			}
			return result;
		}

		public ColorSpaceKey GetDescriptor(PixelFormat format)
		{
			ColorSpaceKey descriptor = this.FindDescriptor(format);
			if (descriptor == null)
			{
				ImGearException.ThrowError(ConversionErrorCode, string.Format(StringTable.GetString(1120687537)));
			}
			return descriptor;
		}

		public PixelFormat GetPixelFormat(ColorSpaceKey descriptor)
		{
			PixelFormat pixelFormat = this.FindFormat(descriptor);
			if (pixelFormat == PixelFormats.Default)
			{
				ImGearException.ThrowError(ConversionErrorCode, string.Format(StringTable.GetString(1120687532)));
			}
			return pixelFormat;
		}

		/// <summary>
		/// Yields one ImageLayout per table entry in reverse table order. Bits per pixel is depth
		/// times layout, so depth 8 with layout 3 gives 24. Descriptors listed twice give duplicate
		/// layouts.
		/// </summary>
		public ArrayList GetLayouts()
		{
			ArrayList arrayList = new ArrayList();
			int index = this.correspondenceMap.Length;
			while (index-- > 0)
			{
				ColorSpaceKey descriptor = this.correspondenceMap[index].Descriptor;
				arrayList.Add(new ImageLayout(descriptor.ColorSpaceId, descriptor.depth * descriptor.layout, 0, null));
			}
			return arrayList;
		}

		private ColorSpaceKey FindDescriptor(PixelFormat format)
		{
			int index = this.correspondenceMap.Length;
			while (index-- > 0)
			{
				if (format == this.correspondenceMap[index].Format)
				{
					return this.correspondenceMap[index].Descriptor;
				}
			}
			// Formats missing from the table are matched by bit count alone. Any unlisted 40-, 80-
			// or 64-bit format gets the corresponding fixed descriptor. Listed 64-bit formats such
			// as Rgba64 never reach this point.
			if (format.BitsPerPixel == 40)
			{
				return ColorSpaceCatalog.Space1033Layout5Depth8;
			}
			if (format.BitsPerPixel == 80)
			{
				return ColorSpaceCatalog.Space1033Layout5Depth16;
			}
			if (format.BitsPerPixel == 64)
			{
				return ColorSpaceCatalog.Space9Layout4Depth16;
			}
			return null;
		}

		/// <summary>
		/// There is no fallback here, so the fixed descriptors returned above map back to a format
		/// only if they equal a table entry.
		/// </summary>
		private PixelFormat FindFormat(ColorSpaceKey descriptor)
		{
			int index = this.correspondenceMap.Length;
			while (index-- > 0)
			{
				if (descriptor == this.correspondenceMap[index].Descriptor)
				{
					return this.correspondenceMap[index].Format;
				}
			}
			return PixelFormats.Default;
		}

		/// <summary>
		/// Pairs each supported PixelFormat with its descriptor, and is read by every lookup in
		/// both directions.
		/// </summary>
		protected PixelFormatMapper.DescriptorEntry[] correspondenceMap;

		/// <summary>
		/// Holds substitutes used only by GetCompatibleFormat.
		/// </summary>
		protected PixelFormatMapper.FormatPair[] compatibilityMap;

		/// <summary>
		/// One redirect from an unsupported source format to a supported target.
		/// </summary>
		protected struct FormatPair
		{
			internal FormatPair(PixelFormat sourceFormat, PixelFormat targetFormat)
			{
				this.SourceFormat = sourceFormat;
				this.TargetFormat = targetFormat;
			}

			internal PixelFormat SourceFormat;

			internal PixelFormat TargetFormat;
		}

		/// <summary>
		/// One row of the correspondence table, linking a format with its descriptor.
		/// </summary>
		protected struct DescriptorEntry
		{
			internal DescriptorEntry(PixelFormat format, ColorSpaceKey descriptor)
			{
				this.Format = format;
				this.Descriptor = descriptor;
			}

			internal PixelFormat Format;

			internal ColorSpaceKey Descriptor;
		}
	}
}
