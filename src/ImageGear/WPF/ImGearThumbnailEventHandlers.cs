using System.Windows;
using System.Windows.Controls;

namespace ImageGear.WPF
{
	/// <summary>Represents the method that handles the ImGearThumbnailBeforeLoadEventArgs event.</summary>
	/// <param name="sender">The event source</param>
	/// <param name="e">ImGearThumbnailBeforeLoadEventArgs</param>
	public delegate void ImGearThumbnailBeforeLoadEventHandler(object sender, ImGearThumbnailBeforeLoadEventArgs e);
	/// <summary>Represents the method that handles the ImGearThumbnailAfterLoadEventArgs event.</summary>
	/// <param name="sender">The event source</param>
	/// <param name="e">ImGearThumbnailAfterLoadEventArgs</param>
	public delegate void ImGearThumbnailAfterLoadEventHandler(object sender, ImGearThumbnailAfterLoadEventArgs e);
	/// <summary>Represents the method that handles the ImGearThumbnailItemEventArgs event.</summary>
	/// <param name="sender">The event source</param>
	/// <param name="e">ImGearThumbnailItemEventArgs</param>
	public delegate void ImGearThumbnailItemEventHandler(object sender, ImGearThumbnailItemEventArgs e);
}
