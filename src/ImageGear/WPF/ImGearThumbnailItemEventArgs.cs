using System.Windows;

namespace ImageGear.WPF
{
    /// <summary>
    /// Arguments of the item events (clicked, double clicked, before delete, after create); they
    /// carry the thumbnail item the event is about.
    /// </summary>
    public class ImGearThumbnailItemEventArgs : RoutedEventArgs
    {
        private ImGearThumbnailItem item;

        public ImGearThumbnailItemEventArgs(RoutedEvent routedEvent, ImGearThumbnailItem item) : base (routedEvent)
        {
            this.item = item;
        }

        public ImGearThumbnailItem Item
        {
            get { return item; }
        }
    }
}
