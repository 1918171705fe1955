using Microsoft.Maps.MapControl.WPF;

namespace NuiKinect.Models
{
    /// <summary>
    /// Map view state; the view model's map properties write these fields directly.
    /// Plain fields with no change notification; BingMapsViewModel raises PropertyChanged whenever
    /// it writes them.
    /// </summary>
    public class BingMapsModel
    {
        public Location mapCenter;
        public double mapZoomLevel;
        public double mapHeading;
    }
}
