using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;
using ImageGear.Core;
using ImageGear.Formats;
using App.Imaging;
using App.Imaging.Conversion;
namespace ImageGear.WPF.MetadataProcessing
{
    [Obsolete("ImGearBitmapMetadataHelper is an internal class which will be removed from the public API in a future release.")]
	public class ImGearBitmapMetadataHelper
	{
        internal List<MetadataEntry> Entries;

		public ImGearBitmapMetadataHelper()
		{
			Entries = new List<MetadataEntry>();
		}

        /// <summary>
        /// This method will read the WPF's BitmapMetadata and parse the data to the ImGearMetadataTree.
        /// </summary>
        /// <param name="bitmapMetadata">
        /// The BitmapMetadata from a WPF BitmapDecoder.
        /// </param>
        /// <param name="imageGearMetadata">
        /// The ImGearMetadataTree that receives the parsed data.
        /// </param>
		public void Read(BitmapMetadata bitmapMetadata, ImGearMetadataTree imageGearMetadata)
		{
			foreach (string s in bitmapMetadata)
				SetMetadataFromPath(bitmapMetadata, s, imageGearMetadata);

            if (bitmapMetadata.Format.CompareTo(StringTable.GetString(1120687521)) == 0)
                GroupIptcRecords(imageGearMetadata);
		}

		private void SetMetadataFromPath(BitmapMetadata baseMetadata, string path, ImGearMetadataTree metadataTree)
		{
			object o = baseMetadata.GetQuery(path);
			if (o == null)
				return;
			MetadataEntry entry = FindEntry(baseMetadata.Format, path);
			int tag = 0;
			if (entry == null)
			{
				// With no matching entry, a path of this form is rewritten into a plain integer
				// and used as the tag; int.Parse throws if the result is not numeric.
				if (path.Contains(StringTable.GetString(1120687520)))
				{
                    path = path.Replace(StringTable.GetString(1120687521), StringTable.GetString(1120687523));
                    path = path.Replace(StringTable.GetString(1120687522), StringTable.GetString(1120687520));
                    tag = int.Parse(path);
				}
			}

			if (entry == null)
			{
				entry = new MetadataEntry(ImGearMetadataFormats.Unknown, tag, StringTable.GetString(1120687520), StringTable.GetString(1120687523), StringTable.GetString(1120687520), false);
			}

			// Nested metadata blocks become subtrees read recursively; anything else becomes a
			// leaf.
			if (o is BitmapMetadata)
			{
				ImGearMetadataTree miscTree = new ImGearMetadataTree(entry.Format(), entry.Index());
				Read((BitmapMetadata)o, miscTree);
				metadataTree.Children.Add(miscTree);
			}
			else
			{
				ImGearNativeDataTypes nativeType = ImGearBitmapMetadataHelper.GetNativeType(o);

				// The native type is taken before the blob is unwrapped, so blobs are recorded as
				// ByteArray.
				if (o is BitmapMetadataBlob)
				{
					o = ((BitmapMetadataBlob)o).GetBlobValue();
				}

				metadataTree.Children.Add(new ImGearMetadataLeaf(entry.Format(), entry.Index(), o, nativeType, entry.IsHidden()));
			
			}
		}

		/// <summary>
		/// Regroups the flat top-level nodes into IPTC subtrees keyed by record number, converting
		/// the application record's tag 0 from bytes to a short.
		/// </summary>
		private void GroupIptcRecords(ImGearMetadataTree metadataTree)
		{
			ImGearMetadataTree tempMeta = new ImGearMetadataTree(ImGearMetadataFormats.Unknown, 0);
			foreach (ImGearMetadataNode node in metadataTree.Children)
			{
				//Top level nodes are what we have to worry about
				int record = (int)GetIptcRecord(node.Format);
				ImGearMetadataTree rootNode = null;
				// Groups nodes under one IPTC subtree per record number, so nodes of the same
				// record share a root in the order first seen.
				rootNode = (ImGearMetadataTree)tempMeta.Children.LookUp(record);
				if (rootNode == null)
				{
					rootNode = new ImGearMetadataTree(ImGearMetadataFormats.IPTC, record);
					tempMeta.Children.Add(rootNode);
				}

				if (node.Tag == 0)
				{
					if (node.Format == ImGearMetadataFormats.IPTCApplication)
					{
						short[] data = new short[1];
						byte[] arr = (byte[])((ImGearMetadataLeaf)node).Data;
						// Rebuilds a big-endian 16-bit value from the first two bytes, high byte
						// first: bytes {0x01, 0x02} give 1*256 + 2 = 258. Needs at least two bytes
						// or indexing throws.
						data[0] = (short)((arr[1]) + (arr[0] * 256));
						((ImGearMetadataLeaf)node).Data = data;
						((ImGearMetadataLeaf)node).NativeType = ImGearNativeDataTypes.UnsignedShort;
					}
				}
				// Adds a clone because the original children are cleared below; a node must not
				// stay attached to two trees.
				rootNode.Children.Add(node.Clone());
			}
			//we are finished rifling through the nodes, so lets clear the metadata tree and re add the tempMeta tree		
			metadataTree.Children.Clear();
			for (int i = 0, count = tempMeta.Children.Count; i < count; i++)
			{
				// Always takes index 0 because each RemoveAt(0) shifts the rest down; count is
				// captured once so the loop runs exactly the original number of times.
				ImGearMetadataTree transferNode = (ImGearMetadataTree)tempMeta.Children[0];
				tempMeta.Children.RemoveAt(0);
				metadataTree.Children.Add(transferNode);
			}
		}
		private ImGearIPTCRecordTags GetIptcRecord(ImGearMetadataFormats format)
		{
			switch (format)
			{
				case ImGearMetadataFormats.IPTCEnvelope:
					return ImGearIPTCRecordTags.Envelope;
				case ImGearMetadataFormats.IPTCApplication:
					return ImGearIPTCRecordTags.Application;
				case ImGearMetadataFormats.IPTCNewsPhoto:
					return ImGearIPTCRecordTags.NewsPhoto;
				case ImGearMetadataFormats.IPTCPreObjectData:
					return ImGearIPTCRecordTags.PreObjectData;
				case ImGearMetadataFormats.IPTCObjectData:
					return ImGearIPTCRecordTags.ObjectData;
				case ImGearMetadataFormats.IPTCPostObjectData:
					return ImGearIPTCRecordTags.PostObjectData;
				default:
					return ImGearIPTCRecordTags.Unknown;
			}

		}

		private void UngroupIptcRecords(ImGearMetadataTree metadataTree)
		{
			ImGearMetadataTree tempMeta = new ImGearMetadataTree(ImGearMetadataFormats.Unknown, 0);
			foreach (ImGearMetadataNode node in metadataTree.Children)
			{
				// Only IPTC subtrees are unpacked; any other top-level node is discarded when the
				// tree is cleared below.
				if (node is ImGearMetadataTree && node.Format == ImGearMetadataFormats.IPTC)
				{
					foreach (ImGearMetadataNode child in ((ImGearMetadataTree)node).Children)
					{
						if (child.Tag == 0)
						{
							if (child.Format == ImGearMetadataFormats.IPTCApplication)
							{
								short[] data2 = (short[])((ImGearMetadataLeaf)child).Data;
								byte[] arr = new byte[2];
								// Reverses the packing done when reading: 258 splits into arr[0] =
								// 1 and arr[1] = 2, restoring the original big-endian byte order.
								arr[1] = (byte)(data2[0] & 0xFF);
								arr[0] = (byte)(data2[0] >> 8);
								((ImGearMetadataLeaf)child).Data = arr;
							}
						}
						tempMeta.Children.Add(child.Clone());
					}
				}
			}
			metadataTree.Children.Clear();
			for (int i = 0, count = tempMeta.Children.Count; i < count; i++)
			{
				// Every child moved here came out of an IPTC subtree, so the flattened list holds
				// only those children; top-level nodes not in an IPTC subtree are dropped.
				ImGearMetadataLeaf transferNode = (ImGearMetadataLeaf)tempMeta.Children[0];
				tempMeta.Children.RemoveAt(0);
				metadataTree.Children.Add(transferNode);
			}

		}

        ///<summary>
        /// Writes ImGearMetadataTree data to the specified image using the specified protocol.
        /// All metadata tags and formats are stored in the Entries collection. If the tag
        /// does not exist in the collection, or the format does not exist in the collection,
        /// the tag data will not be added.
        /// </summary>
        /// <param name="bitmapMetadata">
        /// The BitmapMetadata that receives the data of the ImGearMetadataTree.
        /// </param>
        /// <param name="fullpath">
        /// The path to write the metadata.
        /// </param>
        /// <param name="metadatatype">
        /// The specified metadata protocol.
        /// </param>
        /// <param name="imageGearMetadata">
        /// The ImGearMetadataTree object containing the tags and format values to write to the image.
        ///</param>
		public void Write(BitmapMetadata bitmapMetadata, string fullpath, string metadatatype, ImGearMetadataTree imageGearMetadata)
		{
			// Only this metadata type flattens the grouped IPTC subtrees back before writing. It
			// flattens a copy, so the caller's tree can be written again.
			if (metadatatype.CompareTo(StringTable.GetString(1120687523)) == 0)
			{
				imageGearMetadata = (ImGearMetadataTree)imageGearMetadata.Clone();
				UngroupIptcRecords(imageGearMetadata);
			}

			foreach (ImGearMetadataNode imageGearNode in imageGearMetadata.Children)
			{
				MetadataEntry metaTag = FindEntryByTag(metadatatype, imageGearNode.Format, imageGearNode.Tag);
				// Nodes with no matching entry are skipped, so unknown tags are never written.
				if (metaTag == null)
					continue;
				
				string path = fullpath;
				path += metaTag.Key();
					if (imageGearNode is ImGearMetadataTree)
				{
					BitmapMetadata newMetadata = new BitmapMetadata(metaTag.Description());
					// A failure to create the nested block is ignored; writing its children is
					// still attempted.
					try
					{
						bitmapMetadata.SetQuery(path, newMetadata);
					}
					catch (Exception)
					{
					}
					Write(bitmapMetadata, path, metaTag.Description(), (ImGearMetadataTree)imageGearNode);
				}
				else if (imageGearNode is ImGearMetadataLeaf)
				{
					try
					{
						if (!metaTag.IsHidden())
						{
							bitmapMetadata.SetQuery(path, ((ImGearMetadataLeaf)imageGearNode).Data);
						}
					}
					catch (Exception)
					{
						// On a failed write the query is removed instead of leaving the exception
						// to escape.
						bitmapMetadata.RemoveQuery(path);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first entry matching both format name and query path, or null.
		/// </summary>
		private MetadataEntry FindEntry(string name, string path)
		{
			MetadataEntry mtReturn = null;
			foreach (MetadataEntry mt in this.Entries)
				if (name.Equals(mt.Name()) && path.Equals(mt.Key()))
				{
					mtReturn = mt;
					break;
				}
			return mtReturn;
		}
		internal MetadataEntry FindEntryByTag(string formattype, ImGearMetadataFormats metatag, int tag)
		{
			MetadataEntry mtReturn = null;
			foreach (MetadataEntry mt in this.Entries)
				if (mt.Index() == tag && mt.Name().Equals(formattype) && mt.Format() == metatag)
				{
					mtReturn = mt;
					break;
				}
			return mtReturn;
		}
		/// <summary>
		/// Order matters only for readability; each test is exclusive. Unlisted types map to
		/// Unknown.
		/// </summary>
		protected internal static ImGearNativeDataTypes GetNativeType(object value)
		{
			if (value is string)
				return ImGearNativeDataTypes.String;
			else if (value is ushort)
				return ImGearNativeDataTypes.UnsignedShort;
			else if (value is uint)
				return ImGearNativeDataTypes.UnsignedInt;
			else if (value is short)
				return ImGearNativeDataTypes.Short;
			else if (value is int)
				return ImGearNativeDataTypes.Int;
			else if (value is byte[])
				return ImGearNativeDataTypes.ByteArray;
			else if (value is float)
				return ImGearNativeDataTypes.Float;
			else if (value is BitmapMetadataBlob)
				return ImGearNativeDataTypes.ByteArray;
			return ImGearNativeDataTypes.Unknown;
		}
	}
}
