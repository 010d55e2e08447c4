using System;

namespace ImageGear.WPF
{
    /// <summary>
    /// ImageGear Filter attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ImGearFilterAttribute : Attribute
    {
        /// <summary>
        /// The filter.
        /// </summary>
        private string filter;

        /// <summary>
        /// Prevents a default instance of the <see cref="ImGearFilterAttribute" /> class
        /// from being created.
        /// </summary>
        private ImGearFilterAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ImGearFilterAttribute class.
        /// </summary>
        /// <param name="filter">The filter string.</param>
        public ImGearFilterAttribute(string filter)
        {
            // The value is stored here only; this class has no member that reads it back.
            this.filter = filter;
        }
    }
}
