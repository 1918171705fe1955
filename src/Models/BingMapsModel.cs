using Microsoft.Maps.MapControl.WPF;

namespace NuiKinect.Models
{
    /// <summary>
    /// Map view state; the view model's map properties write these fields directly.
    /// </summary>
    public class BingMapsModel
    {
        public Location mapCenter;
        public double mapZoomLevel;
        public double mapHeading;
    }
}
