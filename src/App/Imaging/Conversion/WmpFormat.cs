/*
 * Connects the WPF WMP codec to the ImGear format framework, so that it can detect, count, read
 * and write pages in that format. The constructor fills the format's info and a list of control
 * parameters. CreateOptions copies those parameters into a WmpOptions, and WriteImage later
 * applies it to an encoder. Reading takes two steps: ReadPage stores the decoder, the frame index
 * and, if asked, the metadata in a WmpPage. Then CreateRasterPage or DecodeIntoPage fetch that
 * frame through GetBitmapSource and convert it with a converter driven by PixelFormatMaps. Saving
 * decodes the frames already in the stream, places the new frame according to the saving mode and
 * rewrites every frame from offset 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageGear.Core;
using ImageGear.Formats;
using ImageGear.WPF.BitmapSourceConversion;
using ImageGear.WPF.MetadataProcessing;
using App.Imaging;
using App.Formats;
using App.Formats.Wpf;
using App.Formats.Saving;
using App.Formats.SavingHelpers;
using App.Binary;

namespace App.Imaging.Conversion
{
	#region private class WmpFormat
	/// <summary>
	/// Format plug-in for the WPF WMP encoder and decoder; see WmpOptions and PixelFormatMaps below
	/// for the save options and pixel-format tables it relies on.
	/// </summary>
	internal sealed class WmpFormat : WpfFormatBase
	{
		#region private constructors / destructor

		/// <summary>
		/// Both steps run before the object is handed out, so m_Parameters is always filled when
		/// CreateOptions reads it by name.
		/// </summary>
		public WmpFormat()
		{
			InitializeInfo( );
			InitializeParameters( );
		}
		#endregion

		#region public static members

		/// <summary>
		/// Factory that returns a fully initialised instance, equal to calling the constructor
		/// directly.
		/// </summary>
		public static IImGearFormat CreateFormat()
		{
			return new WmpFormat();
		}

		#endregion

		#region private methods

		private void InitializeInfo()
		{
			m_ID = (ImGearFormats)50;
			m_Name = StringTable.GetString(1120687539);
			m_FullName = StringTable.GetString(1120687535);
			m_DefaultExtension = StringTable.GetString(1120687538);
		}

		/// <summary>
		/// Default values come from a freshly built WmpBitmapEncoder, so each stored value keeps
		/// the encoder property's own type (bool, float, byte or short). FromParameters unboxes
		/// with exactly those types. Each name here must match the name FromParameters looks up.
		/// </summary>
		private void InitializeParameters()
		{
			WmpBitmapEncoder optionsCreator = new WmpBitmapEncoder();

			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687541), optionsCreator.Lossless));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687540), optionsCreator.ImageQualityLevel));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687543), optionsCreator.UseCodecOptions));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687542), optionsCreator.QualityLevel));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687545), optionsCreator.OverlapLevel));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687544), optionsCreator.SubsamplingLevel));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687547), optionsCreator.HorizontalTileSlices));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687546), optionsCreator.VerticalTileSlices));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687549), optionsCreator.FrequencyOrder));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687548), optionsCreator.InterleavedAlpha));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687551), optionsCreator.AlphaQualityLevel));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687550), optionsCreator.CompressedDomainTranscode));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687489), optionsCreator.ImageDataDiscardLevel));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687488), optionsCreator.AlphaDataDiscardLevel));
			m_Parameters.Add(new ImGearControlParameter(StringTable.GetString(1120687491), optionsCreator.IgnoreOverlap));
		}

		#endregion

		#region IImGearFormat Members

		/// <summary>
		/// The options are a snapshot: every field is a value type, so later edits to m_Parameters
		/// do not change an options object that was already returned.
		/// </summary>
		public override SaveOptionsBase CreateOptions()
		{
			WmpOptions options = WmpOptions.FromParameters(m_Parameters);

			return options;
		}

		/// <summary>
		/// Reads the first four bytes, loads them as a big-endian Int32 and compares the result
		/// with a fixed value. Reading fewer than four bytes, or any exception, gives false. The
		/// method does not seek back after reading.
		/// </summary>
		public override bool IsFormatHeader(Storage.ImageStream stream)
		{
			bool result = false;
			try
			{
				byte[] signature = new byte[4];
				int bytesRead = stream.Read(signature, 0, 4);
				if (bytesRead == 4)
				{
					int MM_Or_II_Signature =  ImGearFormatUtils.LoadInt32( signature, 0, ByteOrder.BigEndian);
					if (MM_Or_II_Signature == 1229569025)
						result = true;
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// The frame count of a decoder built over the whole stream is the page count; the options
		/// argument is not consulted.
		/// </summary>
		public override int GetPageCount(Storage.ImageStream stream, SaveOptionsBase options)
		{
			WmpBitmapDecoder decoder =
			  new WmpBitmapDecoder(
				stream.GetStream(),   BitmapCreateOptions.PreservePixelFormat,
				BitmapCacheOption.Default
				);
			int count = decoder.Frames.Count;

			return count;
		}

		/// <summary>
		/// IgnoreColorProfile is set here, and the colour profile is taken from a metadata tag
		/// later, in ApplyColorProfile. An ImGearException is re-raised with the same code and
		/// message, while other exception types pass through unchanged.
		/// </summary>
		public override ImGearFormatPage ReadPage(Storage.ImageStream stream, int pageIndex, bool readMetadata, SaveOptionsBase formatOptions)
		{
			WmpOptions options = (WmpOptions)formatOptions;
			WmpPage page = new WmpPage();
			try
			{
				WmpBitmapDecoder decoder =
					new WmpBitmapDecoder(
					stream.GetStream(),
					BitmapCreateOptions.PreservePixelFormat | BitmapCreateOptions.IgnoreColorProfile,
					BitmapCacheOption.Default
					);

				if (readMetadata)
				{
					if (((decoder.Frames != null)) && (decoder.Frames[pageIndex] != null))
					{
						// A fresh metadata tree is attached before reading, so ReadMetadata always
						// has a target.
						page.SetMetadata(new ImGearMetadataTree((ImGearMetadataFormats)50, 50));
						BitmapMetadata pMetadata = (BitmapMetadata)decoder.Frames[pageIndex].Metadata;
						// A frame without metadata is replaced by an empty BitmapMetadata of a
						// fixed format, so the read still runs and leaves the tree empty.
						if(pMetadata == null)
						{
							pMetadata = new BitmapMetadata(StringTable.GetString(1120687534));
						}
						ReadMetadata(page.GetMetadata(), pMetadata);
					}
				}
				// The page keeps the decoder itself rather than pixels, and GetBitmapSource later
				// picks frame m_PageNum from it. WMP pages carry no palette.
				page.SetPageIndex(pageIndex);
				page.SetDecoder(decoder);
				page.SetPalette(null);
			}
			catch (ImGearException ex)
			{
				ImGearException.ThrowError(ex.ErrorCode, ex.Message);
			}
			return page;
		}

		private void ReadMetadata(ImGearMetadataTree target, BitmapMetadata source)
		{
			 // Only the sub-block returned by a fixed query path is read. The result is cast to
			 // BitmapMetadata before the helper copies its tags into target.
			 CreateMetadataHelper().Read(  (BitmapMetadata)source.GetQuery(StringTable.GetString(1120687537)),  target);

		}

		/// <summary>
		/// A new helper is built for each call, with the same six tag tables in the same order. The
		/// same helper serves both for reading in ReadMetadata and for writing in CreateMetadata,
		/// so the tags read and the tags written use the same tables.
		/// </summary>
		private static ImGearBitmapMetadataHelper CreateMetadataHelper()
		{
			ImGearBitmapMetadataHelper metadataHelper =
				new ImGearBitmapMetadataHelper();

			metadataHelper.Entries.AddRange(MetadataTagTables.HDPhotoRootTags);
			metadataHelper.Entries.AddRange(MetadataTagTables.ExifTags);
			metadataHelper.Entries.AddRange(MetadataTagTables.ExifInteropTags);
			metadataHelper.Entries.AddRange(MetadataTagTables.ExifGPSTags);
			metadataHelper.Entries.AddRange(MetadataTagTables.IPTCTags);
			metadataHelper.Entries.AddRange(MetadataTagTables.PhotoshopTags);

			return metadataHelper;
		}

		private ImGearBitmapSourceConverter CreateConverter()
		{
			return new WmpBitmapSourceConverter();
		}

		/// <summary>
		/// Converts the stored frame into a new raster page, then hangs the tree read in ReadPage
		/// under the page's metadata root so ApplyColorProfile can find it.
		/// </summary>
		public override ImGearRasterPage CreateRasterPage(ImGearFormatPage formatPage)
		{
			WmpPage page = (WmpPage)formatPage;
			BitmapSource source = GetBitmapSource(formatPage);
			ImGearRasterPage imagePage = (ImGearRasterPage)CreateConverter().CreatePage(source);
			imagePage.Metadata.Child = (ImGearMetadataNode)page.GetMetadata();

			return imagePage;
		}

		/// <summary>
		/// Fills an existing page instead of creating one. The pixels come from the decoder stored
		/// in formatPage, not from the stream argument.
		/// </summary>
		public override void DecodeIntoPage(ImGearRasterPage page, Storage.ImageStream stream, ImGearFormatPage formatPage)
		{
			BitmapSource imageSource = GetBitmapSource(formatPage);

			CreateConverter().CopyPixels(imageSource, page);
		}

		/// <summary>
		/// Looks up one fixed tag among the direct children of the metadata tree. If the tag is
		/// present, its leaf data is cast to a byte array and becomes the page's colour profile. If
		/// the tree or the tag is missing, ColorProfile is left as it was.
		/// </summary>
		public override void ApplyColorProfile(ImGearRasterPage page, ImGearFormatPage formatPage)
		{
			if (page.Metadata != null)
			{
				ImGearMetadataNode node;

				if(page.Metadata.Child != null)
				{
					byte[] profileData;
					node = ((ImGearMetadataTree)page.Metadata.Child).Children.LookUp((ImGearTIFTagIDs)34675);

					if (node != null)
					{
						profileData = (byte[]) ((ImGearMetadataLeaf) node).Data;
						page.ColorProfile = new ImGearColorProfile(profileData);
					}

				}
			}
		}

		/// <summary>
		/// Both raster paths call this method. The decoded frame goes through EnsureSupportedFormat
		/// of a converter whose engine is PixelFormatMaps, so a format such as Bgr32 can be matched
		/// with its Rgb24 entry in compatibilityMap.
		/// </summary>
		private BitmapSource GetBitmapSource(ImGearFormatPage formatPage)
		{
			WmpPage imagepage = (WmpPage)formatPage;
			BitmapSource decSrc = imagepage.GetDecoder().Frames[imagepage.GetPageIndex()];
			BitmapSource result = CreateConverter().EnsureSupportedFormat(decSrc);
			return result;
		}

		/// <summary>
		/// The saving info is built from the layouts of the PixelFormatMaps tables, which are the
		/// same tables the converter uses.
		/// </summary>
		public override ImGearStreamSavingInfo BeginSave(ImGearRasterPage page, SaveOptionsBase options, ImGearCompressions compression, ImGearSaveOptions saveOptions, bool flag)
		{
			PixelFormatMaps creator = new PixelFormatMaps();
			ArrayList layouts = creator.GetLayouts();
			ImGearStreamSavingInfo savingInfo = SavingInfoFactory.Create(page, layouts, saveOptions, flag);
			return savingInfo;
		}

		/// <summary>
		/// PrepareSaving comes from the base class; its result goes straight to WriteImage, which
		/// rejects a null result.
		/// </summary>
		public override void SaveImage(ImGearRasterPage page, Storage.ImageStream stream, int pageIndex, ImGearCompressions compression, ImGearSavingModes mode, ImGearSaveOptions saveOptions, SaveOptionsBase options)
		{
			ImGearStreamSavingInfo savingInfo = base.PrepareSaving(page, options, compression, saveOptions);
			this.WriteImage(page, stream, pageIndex, compression, mode, saveOptions, options, savingInfo);
		}

		public override void WriteImage(ImGearRasterPage page, Storage.ImageStream stream, int pageIndex, ImGearCompressions compression, ImGearSavingModes mode, ImGearSaveOptions saveOptions, SaveOptionsBase formatOptions, ImGearStreamSavingInfo savingInfo)
		{
			// A null savingInfo stops the save with a fixed error code, before anything is encoded
			// or written.
			if (savingInfo == null)
				ImGearException.ThrowError((ImGearErrorCodes)21, StringTable.GetString(1120687490), 50, (int)compression);

			WmpOptions options = (WmpOptions)formatOptions;

			WmpBitmapEncoder encoder = new WmpBitmapEncoder();

			BitmapSource imageSource = CreateConverter().BitmapSourceFromImGearPage(page);

			// With no options the encoder keeps its own defaults, which are the same values
			// InitializeParameters started from.
			if (formatOptions != null)
			{
				options.ApplyTo(encoder);
			}

			// Stays null when the page has no profile, so the frame is created without colour
			// contexts.
			ReadOnlyCollection<ColorContext> arrayCont = null;
			if (page.ColorProfile != null)
			{
				byte[] profileData = page.ColorProfile.ProfileData;
				ColorContext profileColor = CreateColorContext(profileData);
				List<ColorContext> temp = new List<ColorContext>();
				temp.Add(profileColor);
				arrayCont = new ReadOnlyCollection<ColorContext>(temp);
			}

			// No thumbnail is passed. CreateMetadata returns null on any failure, and the frame is
			// then written without metadata.
			BitmapFrame image = BitmapFrame.Create(imageSource, null, CreateMetadata(page), arrayCont);
			// Rewinds so the decoder below reads the existing file from its first byte.
			stream.Seek(0, SeekMode.Begin);

			int currentFrame = 0;
			WmpBitmapDecoder decoder;
			// Any mode other than zero keeps the pages already in the stream by copying every
			// decoded frame into the new encoder. OnLoad decodes them all now, as the stream is
			// overwritten below. If the stream cannot be decoded, for example when it is empty,
			// the failure is swallowed and currentFrame stays 0, so the save goes ahead as if
			// there were no existing pages.
			if (mode != ImGearSavingModes.OVERWRITE)
			{
				try
				{
					decoder =
						new WmpBitmapDecoder(
						stream.GetStream(),
						BitmapCreateOptions.PreservePixelFormat,
						BitmapCacheOption.OnLoad);
					currentFrame = decoder.Frames.Count;
					for (int j = 0; j < currentFrame; j++)
					{
						encoder.Frames.Add(decoder.Frames[j]);
					}
				}
				catch
				{
				}
			}
			int insertTo = pageIndex;

			// insertTo starts as pageIndex, and each mode places the single new frame among the
			// copied ones.
			switch (mode)
			{
				// Only an existing index is accepted. For example, with 3 copied frames, pageIndex
				// 1 replaces the second frame, while 3 or -1 raise error 16. If the stream could
				// not be decoded there are 0 frames, so every index fails.
				case ImGearSavingModes.REPLACE:
					if (insertTo >= currentFrame || insertTo < 0)
						ImGearException.ThrowError((ImGearErrorCodes)16);
					encoder.Frames[insertTo] = image;
					break;
				// APPEND adds the frame after the copied ones. OVERWRITE reaches this point with
				// no copied frames, so the result holds only the new frame.
				case ImGearSavingModes.APPEND:
				case ImGearSavingModes.OVERWRITE:
					encoder.Frames.Add(image);
					insertTo = encoder.Frames.Count;
					break;
				// Out-of-range indexes are clamped rather than rejected. With 3 frames, -2 becomes
				// 0 and the frame goes first, while 10 becomes 3 and the frame goes last.
				case ImGearSavingModes.INSERT:
					if (insertTo < 0)
						insertTo = 0;
					if (insertTo > encoder.Frames.Count)
						insertTo = encoder.Frames.Count;

					encoder.Frames.Insert(insertTo, image);
					break;
			}
			// The whole encoder, holding the copied pages plus the new one, is written from the
			// start of the stream. The earlier reset makes the decoder read from offset 0
			// as well.
			stream.Seek(0, SeekMode.Begin);
			// Save writes every frame in the encoder, in order, into the underlying stream.
			encoder.Save(stream.GetStream());
		}

		/// <summary>
		/// WPF builds a ColorContext only from a URI, so the profile bytes are put into an
		/// in-memory package. That package is registered in PackageStore under a URI just long
		/// enough to create the context, and removed and closed afterwards, even when the profile
		/// is refused.
		/// </summary>
		private ColorContext CreateColorContext(byte[] profile)
		{
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();

			System.IO.Packaging.Package pkg = System.IO.Packaging.Package.Open(memoryStream,
		System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);

			// AddPackage refuses a URI that is already registered, so the removal in the finally
			// block is what lets the next call reuse this fixed URI.
			System.Uri uriPackage = new Uri(StringTable.GetString(1120687493));

			System.IO.Packaging.PackageStore.AddPackage(uriPackage, pkg);

			Uri uriPartURI = new Uri(StringTable.GetString(1120687492), UriKind.Relative);

			System.IO.Packaging.PackagePart part =
		  pkg.CreatePart(uriPartURI, StringTable.GetString(1120687495));

			// The profile bytes must be in the part before the pack URI is built and ColorContext
			// reads them through it.
			part.GetStream().Write(profile, 0, profile.Length);
			Uri uriPartURItoStore = System.IO.Packaging.PackUriHelper.Create(uriPackage, part.Uri);
			ColorContext clr;
			try
			{
				clr = new ColorContext(uriPartURItoStore);
			}
			finally
			{
				System.IO.Packaging.PackageStore.RemovePackage(uriPackage);
				pkg.Close();
			}

			return clr;
		}

		/// <summary>
		/// Builds metadata of a fixed format and sets one fixed query to 4096. It then writes the
		/// page's tree through the shared helper under two fixed paths. Any exception, including a
		/// page without metadata, makes the method return null instead of failing the save.
		/// </summary>
		private BitmapMetadata CreateMetadata(ImGearRasterPage page)
		{
			try
			{
				BitmapMetadata hdMetadata = new BitmapMetadata(StringTable.GetString(1120687494));
				hdMetadata.SetQuery(StringTable.GetString(1120687497), (UInt32)4096);
				CreateMetadataHelper().Write(hdMetadata, StringTable.GetString(1120687496), StringTable.GetString(1120687527), (ImGearMetadataTree)page.Metadata.Child);
				return hdMetadata;
			}
			catch (Exception)
			{
			}
			return null;
		}


		#endregion

		#region public classes WmpBitmapSourceConverter WmpOptions WmpPage PixelFormatMaps

		/// <summary>
		/// Converter whose engine is PixelFormatMaps; CreatePage, CopyPixels, EnsureSupportedFormat
		/// and BitmapSourceFromImGearPage all go through these tables.
		/// </summary>
		internal class WmpBitmapSourceConverter : ImGearBitmapSourceConverter
		{
			internal WmpBitmapSourceConverter() : base()
			{
				this.Engine = new PixelFormatMaps();
			}
		}

		/// <summary>
		/// Read state passed from ReadPage to the raster methods: the decoder over the source
		/// stream and the index of the chosen frame.
		/// </summary>
		internal class WmpPage : ImGearFormatPage
		{
			public int m_PageNum;
			WmpBitmapDecoder decoder;

			public WmpPage() : base() { }

			public WmpBitmapDecoder GetDecoder() { return decoder; }
			public void SetDecoder( WmpBitmapDecoder pNewDecoder) { decoder = pNewDecoder; }

			public int GetPageIndex() { return m_PageNum; }
			public void SetPageIndex(int newPageNumber) { m_PageNum = newPageNumber; }

			public override ImGearCompressions GetCompression()
			{
				return (ImGearCompressions)20;
			}
		}

		/// <summary>
		/// correspondenceMap pairs each WPF pixel format with an ImGear layout. BlackWhite appears
		/// twice with two layouts, and Bgr24 and Rgb24 share one layout.
		/// </summary>
		internal class PixelFormatMaps : PixelFormatMapper
		{
			public PixelFormatMaps() : base()
			{
				correspondenceMap = new DescriptorEntry[]
				{
					new DescriptorEntry (System.Windows.Media.PixelFormats.BlackWhite, ColorSpaceCatalog.Space3Layout1Depth1),
					new DescriptorEntry (System.Windows.Media.PixelFormats.BlackWhite, ColorSpaceCatalog.Space2Layout1Depth1),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Gray8, ColorSpaceCatalog.Space2Layout1Depth8),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Gray16, ColorSpaceCatalog.Space2Layout1Depth16),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Bgr24, ColorSpaceCatalog.Space1Layout3Depth8),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Rgb24, ColorSpaceCatalog.Space1Layout3Depth8),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Bgra32, ColorSpaceCatalog.Space257Layout4Depth8),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Pbgra32, ColorSpaceCatalog.Space513Layout4Depth8),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Rgb48, ColorSpaceCatalog.Space1Layout3Depth16),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Rgba64, ColorSpaceCatalog.Space257Layout4Depth16),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Prgba64, ColorSpaceCatalog.Space513Layout4Depth16),
					new DescriptorEntry (System.Windows.Media.PixelFormats.Cmyk32, ColorSpaceCatalog.Space9Layout4Depth8)
				};


				// Each pair names a format with no direct entry and the wider format that stands
				// in for it. Every target, for example Rgb24 for Indexed8 or Rgba64 for
				// Rgba128Float, has its own entry in correspondenceMap.
				compatibilityMap = new FormatPair[]
				{
					new FormatPair(System.Windows.Media.PixelFormats.Indexed1, System.Windows.Media.PixelFormats.Rgb24),
					new FormatPair(System.Windows.Media.PixelFormats.Indexed2, System.Windows.Media.PixelFormats.Rgb24),
					new FormatPair(System.Windows.Media.PixelFormats.Indexed4, System.Windows.Media.PixelFormats.Rgb24),
					new FormatPair(System.Windows.Media.PixelFormats.Indexed8, System.Windows.Media.PixelFormats.Rgb24),
					new FormatPair(System.Windows.Media.PixelFormats.Gray2, System.Windows.Media.PixelFormats.Gray8),
					new FormatPair(System.Windows.Media.PixelFormats.Gray4, System.Windows.Media.PixelFormats.Gray8),
					new FormatPair(System.Windows.Media.PixelFormats.Bgr555, System.Windows.Media.PixelFormats.Rgb24),
					new FormatPair(System.Windows.Media.PixelFormats.Bgr565, System.Windows.Media.PixelFormats.Rgb24),
					new FormatPair(System.Windows.Media.PixelFormats.Bgr32, System.Windows.Media.PixelFormats.Rgb24),
					new FormatPair(System.Windows.Media.PixelFormats.Bgr101010, System.Windows.Media.PixelFormats.Rgb48),
					new FormatPair(System.Windows.Media.PixelFormats.Rgb128Float, System.Windows.Media.PixelFormats.Rgb48),
					new FormatPair(System.Windows.Media.PixelFormats.Gray32Float, System.Windows.Media.PixelFormats.Gray16),
					new FormatPair(System.Windows.Media.PixelFormats.Rgba128Float, System.Windows.Media.PixelFormats.Rgba64),
					new FormatPair(System.Windows.Media.PixelFormats.Prgba128Float, System.Windows.Media.PixelFormats.Prgba64)
				};
			}
		}

		/// <summary>
		/// These fields mirror the encoder properties one to one. Adding an option needs a
		/// parameter in InitializeParameters, a read in FromParameters and a line in ApplyTo.
		/// </summary>
		internal class WmpOptions : SaveOptionsBase
		{
			public bool Lossless;
			public float ImageQualityLevel;
			public bool UseCodecOptions;
			public byte QualityLevel;
			public byte OverlapLevel;
			public byte SubsamplingLevel;
			public short HorizontalTileSlices;
			public short VerticalTileSlices;
			public bool FrequencyOrder;
			public bool InterleavedAlpha;
			public byte AlphaQualityLevel;
			public bool CompressedDomainTranscode;
			public byte ImageDataDiscardLevel;
			public byte AlphaDataDiscardLevel;
			public bool IgnoreOverlap;

			public WmpOptions() : base() { }

			/// <summary>
			/// Each cast unboxes, so a stored value must have exactly the field's type. A byte
			/// level stored as an int, for example, throws InvalidCastException.
			/// </summary>
			internal static WmpOptions FromParameters(ImGearFormatParameters parameters)
			{
				WmpOptions options = new WmpOptions();

				options.Lossless = (bool)parameters.GetByName(StringTable.GetString(1120687541)).Value;
				options.ImageQualityLevel = (float)parameters.GetByName(StringTable.GetString(1120687540)).Value;
				options.UseCodecOptions = (bool)parameters.GetByName(StringTable.GetString(1120687543)).Value;
				options.QualityLevel = (byte)parameters.GetByName(StringTable.GetString(1120687542)).Value;
				options.OverlapLevel = (byte)parameters.GetByName(StringTable.GetString(1120687545)).Value;
				options.SubsamplingLevel = (byte)parameters.GetByName(StringTable.GetString(1120687544)).Value;
				options.HorizontalTileSlices = (short)parameters.GetByName(StringTable.GetString(1120687547)).Value;
				options.VerticalTileSlices = (short)parameters.GetByName(StringTable.GetString(1120687546)).Value;
				options.FrequencyOrder = (bool)parameters.GetByName(StringTable.GetString(1120687549)).Value;
				options.InterleavedAlpha = (bool)parameters.GetByName(StringTable.GetString(1120687548)).Value;
				options.AlphaQualityLevel = (byte)parameters.GetByName(StringTable.GetString(1120687551)).Value;
				options.CompressedDomainTranscode = (bool)parameters.GetByName(StringTable.GetString(1120687550)).Value;
				options.ImageDataDiscardLevel = (byte)parameters.GetByName(StringTable.GetString(1120687489)).Value;
				options.AlphaDataDiscardLevel = (byte)parameters.GetByName(StringTable.GetString(1120687488)).Value;
				options.IgnoreOverlap = (bool)parameters.GetByName(StringTable.GetString(1120687491)).Value;

				return options;
			}

			/// <summary>
			/// Copies all fifteen fields onto the encoder's matching properties, overwriting the
			/// encoder's defaults.
			/// </summary>
			public void ApplyTo( WmpBitmapEncoder encoder )
			{
				encoder.Lossless = this.Lossless;
				encoder.ImageQualityLevel = this.ImageQualityLevel;
				encoder.UseCodecOptions = this.UseCodecOptions;
				encoder.QualityLevel = this.QualityLevel;
				encoder.OverlapLevel = this.OverlapLevel;
				encoder.SubsamplingLevel = this.SubsamplingLevel;
				encoder.HorizontalTileSlices = this.HorizontalTileSlices;
				encoder.VerticalTileSlices = this.VerticalTileSlices;
				encoder.FrequencyOrder = this.FrequencyOrder;
				encoder.InterleavedAlpha = this.InterleavedAlpha;
				encoder.AlphaQualityLevel = this.AlphaQualityLevel;
				encoder.CompressedDomainTranscode = this.CompressedDomainTranscode;
				encoder.ImageDataDiscardLevel = this.ImageDataDiscardLevel;
				encoder.AlphaDataDiscardLevel = this.AlphaDataDiscardLevel;
				encoder.IgnoreOverlap = this.IgnoreOverlap;
			}
		}

		#endregion
	}
	#endregion

}
