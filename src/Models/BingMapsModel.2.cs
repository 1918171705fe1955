using Microsoft.Maps.MapControl.WPF;

namespace NuiKinect.Models
{
    /// <summary>
    /// Plain fields with no change notification; BingMapsViewModel raises PropertyChanged whenever
    /// it writes them.
    /// </summary>
    public class BingMapsModel
    {
        public  Location mapCenter;
        public  double mapZoomLevel;
        public  double mapHeading;
    }
}
