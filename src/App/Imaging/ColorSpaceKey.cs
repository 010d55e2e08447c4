/*
 * Identifies a pixel format by color space ID, layout and depth. ==, !=, Equals and GetHashCode
 * all use those three values, so keys work by value both in comparisons and in hashed collections.
 */
using ImageGear.Core;

namespace App.Imaging
{
    internal sealed class ColorSpaceKey
    {
        internal ImGearColorSpaceIDs ColorSpaceId;
        internal int layout;
        internal int depth;

        internal ColorSpaceKey(ImGearColorSpaceIDs colorSpaceId, int layout, int depth)
        {
            this.ColorSpaceId = colorSpaceId;
            this.layout = layout;
            this.depth = depth;
        }

        public static bool operator ==(ColorSpaceKey left, ColorSpaceKey right)
        {
            // Casting to object makes these reference null checks rather than recursive calls to
            // this operator. Two nulls are equal, and one null is unequal to any key.
            if ((object)left == null || (object)right == null)
            {
                return (object)left == (object)right;
            }
            if (left.ColorSpaceId != right.ColorSpaceId)
            {
                return false;
            }
            if (left.layout != right.layout)
            {
                return false;
            }
            return left.depth == right.depth;
        }

        public static bool operator !=(ColorSpaceKey left, ColorSpaceKey right)
        {
            return !(left == right);
        }

        public override int GetHashCode()
        {
            // Built from the same three values that equality compares, so equal keys hash alike.
            return ((int)ColorSpaceId * 31 + layout) * 31 + depth;
        }

        public override bool Equals(object obj)
        {
            // as yields null for a null or non-key argument, and this is never null, so both cases
            // return false.
            return this == obj as ColorSpaceKey;
        }
    }
}
