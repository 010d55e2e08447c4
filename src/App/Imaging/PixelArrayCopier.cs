using System;
using System.Collections.Generic;
using ImageGear.Core;

namespace App.Imaging
{
    internal sealed class PixelArrayCopier : PixelConverter
    {
        private uint _bytesPerPixel;

		// [Visual Basic]
		// Public Sub New(cx As UInteger, bpp As UInteger)
		// [C#]
        public PixelArrayCopier(uint cx, uint bpp)
        {
            // The value is the product of width and bytes per pixel, so it holds the row length in
            // bytes.
            this._bytesPerPixel = cx * bpp;
        }

		// [Visual Basic]
		// Protected Overrides Sub Finalize()
		// [C#]
        ~PixelArrayCopier()
        {
        }

		// [Visual Basic]
		// Public Overrides Sub ConvertPixels(rSrc As ImGearPixelArray, rDstBuffer As ImGearPixelArray, alpha As UInteger)
		// [C#]
        public override void ConvertPixels(ImGearPixelArray rSrc, ImGearPixelArray rDstBuffer, uint alpha)
        {
            // The whole source array is copied from index 0 onward, so the destination must be at
            // least as long; alpha is not used.
            rSrc.Data.CopyTo(rDstBuffer.Data, 0);
        }
    }
}
