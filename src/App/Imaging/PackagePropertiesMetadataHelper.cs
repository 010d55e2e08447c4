/*
 * Copies XPS-format metadata entries between a PackageProperties object and an ImageGear metadata
 * tree, using reflection to find the PackageProperties property named by each entry's key.
 * ReadProperties adds one leaf for each XPS entry, storing a null or missing property as an empty
 * string. WriteProperties walks the tree's XPS leaves, matches each to an entry, and sets the
 * property unless the leaf holds an empty string, so writing back a read tree leaves absent
 * properties unset.
 */
using System;
using System.Reflection;
using ImageGear.Core;
using ImageGear.Formats;
using System.IO.Packaging;
using ImageGear.WPF.MetadataProcessing;

namespace App.Imaging
{
    internal sealed class PackagePropertiesMetadataHelper : ImGearBitmapMetadataHelper
    {
        #region Methods

		// [Visual Basic]
		// Public Sub ReadProperties(packageProperties As System.IO.Packaging.PackageProperties, metadataTree As ImGearMetadataTree)

		// [C#]
        public void ReadProperties(PackageProperties packageProperties, ImGearMetadataTree metadataTree)
        {
            Type typePackageProperties = typeof(PackageProperties);

            foreach(MetadataEntry pp in this.Entries) 
            {

                if(pp.Format() == ImGearMetadataFormats.XPS)
                {
                    object valueProperty = null;
                    // A key that names no public property gives null here, and the leaf then gets
                    // the empty string.
                    PropertyInfo pi = typePackageProperties.GetProperty(pp.Key());
                    if(pi != null) 
                    {
                        valueProperty = pi.GetValue(packageProperties, null);
                    }

                    if(valueProperty == null) 
                    {
                        // WriteProperties skips empty strings, so a value read as null is never
                        // written back.
                        valueProperty = "";
                    }

                    ImGearNativeDataTypes typeP = ImGearBitmapMetadataHelper.GetNativeType(valueProperty);

                    metadataTree.Children.Add(new ImGearMetadataLeaf(pp.Format(), pp.Index(), valueProperty, typeP, pp.IsHidden()));
                }
            }
        } 

		// [Visual Basic]
		// Public Sub WriteProperties(metadataTree As ImGearMetadataTree, packageProperties As System.IO.Packaging.PackageProperties)

		// [C#]
        public void WriteProperties(ImGearMetadataTree metadataTree, PackageProperties packageProperties)
        {
            Type typePackageProperties = typeof(PackageProperties);

            foreach(ImGearMetadataLeaf child in metadataTree.Children)
            {
                if(child.Format == ImGearMetadataFormats.XPS)
                {
                    // A leaf with no matching entry is skipped without error.
                    MetadataEntry pp = this.FindEntryByTag("ImageGear.XPS", child.Format, child.Tag);
                    if(pp != null)
                    {
                        object valueProperty = child.Data;
                        // Any value other than the empty string goes to SetValue as it is. A type
                        // that does not fit the property makes SetValue throw.
                        if(!((valueProperty is string) && ((string)valueProperty == "")))
                        {
                            PropertyInfo pi = typePackageProperties.GetProperty(pp.Key());
                            if(pi != null) 
                            {
                                pi.SetValue(packageProperties, valueProperty, null);
                            }
                        }
                    }
                }
            }
        }
        #endregion // Methods
    }
}
