using System.Windows;
using System.Windows.Controls;

namespace ImageGear.WPF
{
	/// <summary>
    /// Specifies the shape that should be used to draw magnified region. 
    /// </summary>
    public enum ImGearMagnifierShapeType
    {
       /// <summary>rectangular shape</summary>
       Rectangle,
       /// <summary>elliptical shape</summary>
       Ellipse
    }
}
