using System;
using System.Collections.Generic;
using ImageGear.Core;

namespace App.Imaging
{
    internal sealed class PixelArrayCopier : PixelConverter
    {
        private uint _bitsPerPixel;

		// [Visual Basic]
		// Public Sub New(channelCount As UInteger, bitDepth As UInteger)
		// [C#]
        public PixelArrayCopier(uint channelCount, uint bitDepth)
        {
            // The value is the product of channel count and depth, so it holds the bits per
            // pixel.
            this._bitsPerPixel = channelCount * bitDepth;
        }

		// [Visual Basic]
		// Protected Overrides Sub Finalize()
		// [C#]
        ~PixelArrayCopier()
        {
        }

		// [Visual Basic]
		// Public Overrides Sub ConvertPixels(rSrc As ImGearPixelArray, rDstBuffer As ImGearPixelArray, width As UInteger)
		// [C#]
        public override void ConvertPixels(ImGearPixelArray rSrc, ImGearPixelArray rDstBuffer, uint width)
        {
            // The whole source array is copied from index 0 onward, so the destination must be at
            // least as long; width is not used.
            rSrc.Data.CopyTo(rDstBuffer.Data, 0);
        }
    }
}
