// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): resampling options passed to Export.
namespace ImageGear.Processing
{
    /// <summary>
    /// Resampling options for ImGearRasterProcessing.Export. The stand-in always samples the
    /// nearest pixel, so no option is defined; callers pass an instance or null.
    /// </summary>
    public class ImGearInterpolationOptions
    {
    }
}
