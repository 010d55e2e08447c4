/*
 * Converts images in both directions between WPF BitmapSource objects and ImageGear pages, and
 * builds thumbnails. Going in, CreatePage makes an empty raster page from the pixel-format
 * descriptor that the shared Engine mapper reports. CopyPixels then reads the source one row at a
 * time, converts each row with a PixelConverter, and writes it into the page's DIB along with
 * resolution and extra-channel info. Going out, the page's color-space key is mapped to a WPF
 * pixel format, and rows are converted into a memory buffer padded to the stride before
 * BitmapSource.Create is called. Thumbnails go through ImGearRasterProcessing.Export to a GDI+
 * Bitmap and then an HBITMAP.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageGear.Core;
using ImageGear.Processing;
using System.Windows.Interop;
using App.Imaging;
using App.Imaging.Conversion;

namespace ImageGear.WPF.BitmapSourceConversion
{
	public class ImGearBitmapSourceConverter
	{
		/// <summary>
		/// Mapper shared by every conversion on this instance; it translates between WPF pixel
		/// formats and color-space keys and reports which formats it supports.
		/// </summary>
		internal PixelFormatMapper Engine;

		public ImGearBitmapSourceConverter() 
		{
			this.Engine = new PixelFormatMapper();
		}

		/// <summary>
		/// Gives every channel the same bit depth, one entry per key.layout; for example, layout 3
		/// with depth 8 yields {8, 8, 8}.
		/// </summary>
		private static int[] GetChannelDepths(ColorSpaceKey key)
		{
			int[] depths = new int[key.layout];
			for (int channel = 0; channel < key.layout; channel++)
			{
				depths[channel] = key.depth;
			}
			return depths;
		}

		/// <summary>
		/// Only sizes and formats the page from the source; no pixels are copied here.
		/// </summary>
		internal ImGearPage CreatePage(BitmapSource source)
		{
			ColorSpaceKey key = this.Engine.GetDescriptor(source.Format);
			int[] depths = ImGearBitmapSourceConverter.GetChannelDepths(key);
			ImGearColorSpace colorSpace = new ImGearColorSpace(key.ColorSpaceId);
			ImGearRasterPage page = new ImGearRasterPage(source.PixelWidth, source.PixelHeight, colorSpace, depths, true);
			return page;
		}

		/// <summary>
		/// Pixels, palette, resolution and extra channels are filled in by CopyPixels after the
		/// page is built.
		/// </summary>
		public ImGearPage ImGearPageFromBitmapSource(BitmapSource bitmapSource)
		{
			ImGearPage page = this.CreatePage(bitmapSource);
			if (page != null)
			{
				this.CopyPixels(bitmapSource, page);
			}
			return page;
		}

		/// <summary>
		/// The palette entry's alpha is kept in Reserved; ToBitmapPalette reads it back from there
		/// as alpha.
		/// </summary>
		private ImGearRGBQuad[] ToImGearPalette(BitmapPalette palette)
		{
			ImGearRGBQuad[] quads = new ImGearRGBQuad[palette.Colors.Count];
			for (int index = 0; index < palette.Colors.Count; index++)
			{
				quads[index].Red = palette.Colors[index].R;
				quads[index].Green = palette.Colors[index].G;
				quads[index].Blue = palette.Colors[index].B;
				quads[index].Reserved = palette.Colors[index].A;
			}
			return quads;
		}

		/// <summary>
		/// Does the inverse of ToImGearPalette, with Reserved becoming the alpha of each WPF color.
		/// </summary>
		private BitmapPalette ToBitmapPalette(ImGearPage page)
		{
			List<System.Windows.Media.Color> colors = new List<System.Windows.Media.Color>(0);
			for (int index = 0; index < page.DIB.Palette.GetLength(0); index++)
			{
				ImGearRGBQuad quad = page.DIB.Palette[index];
				colors.Add(System.Windows.Media.Color.FromArgb(quad.Reserved, quad.Red, quad.Green, quad.Blue));
			}
			BitmapPalette palette = new BitmapPalette(colors);

			return palette;
		}

		internal void CopyPixels(BitmapSource source, ImGearPage page)
		{
			PixelConverter converter = PixelConverter.CreateConverter(source.Format, this.Engine);
			// Addition binds tighter than &, so row bits are rounded up to a multiple of 32 and
			// then turned into bytes; for example, width 10 at 24 bpp gives 240+31=271, which
			// rounds to 256 bits, or 32 bytes.
			int stride = source.PixelWidth * source.Format.BitsPerPixel + 31 & -32;
			stride >>= 3;
			if (source.Palette != null) {
				page.DIB.Palette = this.ToImGearPalette(source.Palette);
			}
			// Channel count comes from the mask count, and bits per channel is bpp divided by that
			// count; for example, 24 bpp with 3 masks gives 8 bits.
			ImGearPixelArray sourceRow = new ImGearPixelArray(source.PixelWidth, source.Format.Masks.Count, source.Format.BitsPerPixel / source.Format.Masks.Count);
			ImGearPixelArray pageRow = new ImGearPixelArray(page.DIB.Width, page.DIB.ChannelCount, page.DIB.BitsPerChannel);

			for (int row = 0; row < source.PixelHeight; row++) {
				// Copies a single one-pixel-high strip. The page width equals the source width
				// because CreatePage sized the page from the source.
				source.CopyPixels(new System.Windows.Int32Rect(0, row, page.DIB.Width, 1), sourceRow.Data, stride, 0);
				converter.ConvertPixels(sourceRow, pageRow, (uint)source.PixelWidth);
				page.DIB.UpdateRowFrom(0, row, pageRow);
			}
			// Falls back to 96 dpi when the source reports 0; fractional dpi is truncated, so 72.5
			// becomes 72.
			int dpiX = 96;
			int dpiY = 96;
			if (source.DpiX != 0.0)
				dpiX = (int)source.DpiX;
			if (source.DpiY != 0.0)
				dpiY = (int)source.DpiY;
			ImGearResolution resolution = new ImageGear.Core.ImGearResolution(dpiX, 1, dpiY, 1, ImGearResolutionUnits.INCHES);
			page.DIB.ImageResolution = resolution;
			ImGearExtraChannelInfo[] extraChannels = ImGearBitmapSourceConverter.GetExtraChannels(source.Format);
			page.DIB.ExtraChannelInfo = extraChannels;
		}

		/// <summary>
		/// Formats of 40 or 80 bits per pixel get one mask channel; every other format yields null.
		/// </summary>
		internal static ImGearExtraChannelInfo[] GetExtraChannels(System.Windows.Media.PixelFormat format)
		{
			ImGearExtraChannelInfo[] channels = null;
			if (format.BitsPerPixel == 40)
			{
				channels = ImGearBitmapSourceConverter.CreateMaskChannels(1);
			}
			else if (format.BitsPerPixel == 80)
			{
				channels = ImGearBitmapSourceConverter.CreateMaskChannels(1);
			}
			return channels;
		}

		/// <summary>
		/// Each mask is an inverted RGB mask colored pure red at 16 bits per channel (65535, 0, 0)
		/// with opacity 50, and its name ends with a 1-based index.
		/// </summary>
		internal static ImGearExtraChannelInfo[] CreateMaskChannels(int count)
		{
			ImGearPixel color;
			ImGearExtraChannelInfo[] channels = new ImGearExtraChannelInfo[count];
			for (int index = 0; index < count; index++)
			{
				color = new ImGearPixel(3, 16);
				color[0] = (uint)65535; //R
				color[1] = 0; //G
				color[2] = 0; //B

				channels[index] = new ImGearMaskColorChannelInfo(ImGearMaskChannelModes.INVERTED, new ImGearColorSpace(ImGearColorSpaceIDs.RGB), color);
				((ImGearMaskColorChannelInfo)channels[index]).Opacity = 50;
				channels[index].Name = StringTable.GetString(1120687530)+ (index + 1).ToString();
			}
			return channels;
		}

		/// <summary>
		/// Returns the source itself when the mapper supports its format. Otherwise it wraps the
		/// source in a FormatConvertedBitmap targeting the mapper's compatible format; that
		/// object's properties must be set between BeginInit and EndInit.
		/// </summary>
		internal BitmapSource EnsureSupportedFormat(BitmapSource source)
		{
			BitmapSource result = null;
			System.Windows.Media.PixelFormat format = source.Format;
			if (this.Engine.IsSupported(format))
			{
				result = source;
			}
			else
			{
				System.Windows.Media.PixelFormat targetFormat = this.Engine.GetCompatibleFormat(format);
				FormatConvertedBitmap converted = new FormatConvertedBitmap();
				converted.BeginInit();
				converted.Source = source;
				converted.DestinationFormat = targetFormat;
				converted.EndInit();
				result = converted;
			}
			return result;
		}

		/// <summary>
		/// Returns null when the page's key cannot be normalized to a WPF pixel format, because the
		/// format then stays Default.
		/// </summary>
		public BitmapSource BitmapSourceFromImGearPage(ImGearPage page)
		{
			ColorSpaceKey key = ImGearBitmapSourceConverter.GetColorSpaceKey(page);
			System.Windows.Media.PixelFormat format = System.Windows.Media.PixelFormats.Default;
			System.Windows.Media.Imaging.BitmapSource result = null;
			if (null != this.Engine.NormalizeDescriptor(key))
			{
				format = this.Engine.GetPixelFormat(this.Engine.NormalizeDescriptor(key));
			}
			if (format == System.Windows.Media.PixelFormats.Default)
			{
				return null;
			}
			PixelConverter converter = PixelConverter.CreateConverterForLayout(key, this.Engine);
			uint stride = PixelConverter.ComputeStride((uint)format.BitsPerPixel, (uint)page.DIB.Width);
			// The buffer is presized to stride times height, and that product is computed in long
			// before the cast to int.
			System.IO.MemoryStream buffer = new System.IO.MemoryStream((int)((long)stride * page.DIB.Height));

			Storage.ImageStream writer = Storage.ImageStream.FromStream(buffer);
			// Depths below 8 are raised to 8 for sizing the row. For example, a 32-byte stride at
			// 24 bits gives 256/24 = 10 elements.
			int bitDepth = page.DIB.BitDepth;
			if (bitDepth < 8)
			{
				bitDepth = 8;
			}
			ImGearPixelArray row = new ImGearPixelArray((int)(stride * 8 / bitDepth), page.DIB.ChannelCount, page.DIB.BitsPerChannel);
			// The element type is detected from the first value of the first row and then used for
			// all rows. Bytes take 1 byte, Int16 takes 2, and anything else is cast to int and
			// written as 4.
			System.TypeCode valueType = System.TypeCode.Byte;
			for (int y = 0; y < page.DIB.Height; y++)
			{
				ImGearPixelArray pageRow = page.DIB.GetRowCopy(0, y, page.DIB.Width);
				converter.ConvertPixels(pageRow, row, (uint)page.DIB.Width);
				Array values = row.Data;
				int remaining = (int)stride;
				for (int index = 0; index < values.Length; index++)
				{
					if (y == 0 && index == 0)
					{
						valueType = System.Type.GetTypeCode(values.GetValue(index).GetType());
					}
					switch (valueType)
					{
						case System.TypeCode.Byte:
							{
								writer.WriteByte((byte)values.GetValue(index));
								remaining--;
								break;
							}
						case System.TypeCode.Int16:
							{
								writer.WriteInt16((short)values.GetValue(index));
								remaining -= 2;
								break;
							}
						default:
							{
								writer.WriteInt32((int)values.GetValue(index));
								remaining -= 4;
								break;
							}
					}
				}

				// Pads each row with zeros up to the full stride so that row y starts at y*stride.
				// If the values already filled the stride, remaining is 0 or negative and nothing
				// is added.
				while (remaining > 0)
				{
					writer.WriteByte(0);
					remaining--;
				}
			}
			double dpiX = 96;
			double dpiY = 96;
			// Resolution is converted to inches first. A zero denominator uses the numerator as
			// the dpi directly; otherwise it is a ratio, so 7200/24 gives 300.
			ImageGear.Core.ImGearResolution imGearResolution = (ImageGear.Core.ImGearResolution)page.DIB.ImageResolution;
			imGearResolution.ConvertUnits(ImGearResolutionUnits.INCHES);
			if (imGearResolution.XDenominator == 0)
				dpiX = imGearResolution.XNumerator;
			else
				dpiX = (double)imGearResolution.XNumerator / (double)imGearResolution.XDenominator;
			if (imGearResolution.YDenominator == 0)
				dpiY = imGearResolution.YNumerator;
			else
				dpiY = (double)imGearResolution.YNumerator / (double)imGearResolution.YDenominator;
			System.Windows.Media.Imaging.BitmapPalette palette = null;
			if (page.DIB.Palette != null)
			{
				palette = ToBitmapPalette(page);
			}
			result = System.Windows.Media.Imaging.BitmapSource.Create(page.DIB.Width, page.DIB.Height, dpiX, dpiY, format, palette, buffer.GetBuffer(), (int)stride);

			return result;
		}

		private static ColorSpaceKey GetColorSpaceKey(ImGearPage page)
		{
			if (page.DIB.ColorSpace.Value == ImGearColorSpaceIDs.I)
			{
				if (page.DIB.BitDepth == 1)
					return ColorSpaceCatalog.Space2Layout1Depth1;
				else if (page.DIB.BitDepth == 2)
					return ColorSpaceCatalog.Space2Layout1Depth2;
				else if (page.DIB.BitDepth == 4)
					return ColorSpaceCatalog.Space2Layout1Depth4;
			}
			else if (page.DIB.ColorSpace.Value == ImGearColorSpaceIDs.IP)
			{
				if (page.DIB.BitDepth == 1)
					return ColorSpaceCatalog.Space3Layout1Depth1;
				else if (page.DIB.BitDepth == 2)
					return ColorSpaceCatalog.Space3Layout1Depth2;
				else if (page.DIB.BitDepth == 4)
					return ColorSpaceCatalog.Space3Layout1Depth4;
			}

			ImGearColorSpace colorSpace = page.DIB.ColorSpace;
			return new ColorSpaceKey(colorSpace.Value, page.DIB.ChannelCount, page.DIB.BitsPerChannel);
		}

		/// <summary>
		/// Alpha is carried over into the System.Drawing color. Returns null when
		/// CreateThumbnailBitmap produces no bitmap.
		/// </summary>
		public BitmapSource ThumbnailFromImGearPage(ImageGear.Core.ImGearPage page, int thumbnailWidth, int thumbnailHeight, System.Windows.Media.Color color, int ppmX, int ppmY, ImGearInterpolationOptions interpolation)
		{
			System.Drawing.Color drawingColor = System.Drawing.Color.Empty;
			drawingColor = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
			Bitmap bitmap = ImGearBitmapSourceConverter.CreateThumbnailBitmap(page, thumbnailWidth, thumbnailHeight, drawingColor, ppmX, ppmY, interpolation);
			// The BitmapSource holds its own copy of the pixels, so the bitmap is disposed.
			if (bitmap != null)
				using (bitmap)
					return BitmapSourceFromBitmap(bitmap);
			return null;
		}

		public BitmapSource BitmapSourceFromBitmap(System.Drawing.Bitmap bitmap)
		{
			// GetHbitmap creates a GDI handle, and the finally block releases it with DeleteObject
			// even if CreateBitmapSourceFromHBitmap throws.
			IntPtr hBitmap = bitmap.GetHbitmap();
			BitmapSource bitmapSource = null;
			try
			{
				bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, System.IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
			}
			finally
			{
				// The BitmapSource holds its own copy of the pixels, so the GDI handle is freed.
				DeleteObject(hBitmap);
			}
			return bitmapSource;
		}

		/// <summary>
		/// Native GDI call used to release the handle that GetHbitmap returned.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		private static System.Drawing.Bitmap CreateThumbnailBitmap(ImGearPage page, int width, int height, System.Drawing.Color background, int ppmX, int ppmY, ImGearInterpolationOptions interpolation)
		{
			// Vector pages are rasterized first, and any page that is still not a raster page
			// yields null.
			if (page is ImGearVectorPage)
			{
				page = ((ImGearVectorPage)page).Rasterize();
			}
			if (!(page is ImGearRasterPage))
			{
				return null;
			}

			int pageWidth = page.DIB.Width;
			int pageHeight = page.DIB.Height;
			ImGearRectangle sourceRect = new ImGearRectangle(pageWidth, pageHeight);
			ImGearRectangle targetRect = new ImGearRectangle(pageWidth, pageHeight);

			// Scales by the smaller ratio to keep the aspect ratio, with each side at least 1; for
			// example, 1000x500 into 200x200 gives scale 0.2 and a 200x100 result. If any size is
			// 0 or negative, the target keeps the full page size.
			if ((width > 0) && (height > 0) && (page.DIB.Width > 0) && (page.DIB.Height > 0))
			{
				float scale;
				scale = System.Math.Min((float)width / (float)page.DIB.Width, (float)height / (float)page.DIB.Height);

				int scaledWidth = (int)(page.DIB.Width * scale);
				if (scaledWidth < 1)
					scaledWidth = 1;

				int scaledHeight = (int)(page.DIB.Height * scale);
				if (scaledHeight < 1)
					scaledHeight = 1;

				targetRect = new ImGearRectangle(scaledWidth, scaledHeight);
			}
			// Only the background's RGB reaches the fill; its alpha is dropped.
			ImGearRGBQuad fill;
			if (background != System.Drawing.Color.Empty)
				fill = new ImGearRGBQuad(background.R, background.G, background.B);
			else
				fill = new ImGearRGBQuad(0, 0, 0);

			return ImGearRasterProcessing.Export((ImGearRasterPage)page, sourceRect, targetRect, targetRect, interpolation, fill, ppmX, ppmY);
		}
	}
}
