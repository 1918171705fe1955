// Stand-in for the Bing Maps WPF control (Microsoft.Maps.MapControl.WPF), which no registry here
// serves. It draws no tiles and needs no key. Map keeps Center, ZoomLevel and Heading and works out
// the location under a viewport point in Web Mercator, where the world is 256 * 2^ZoomLevel pixels
// wide and the top of the viewport faces Heading degrees clockwise from north.
namespace Microsoft.Maps.MapControl.WPF
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public class Map : Control
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
            "Center", typeof(Location), typeof(Map), new PropertyMetadata(new Location(0, 0)));

        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(
            "ZoomLevel", typeof(double), typeof(Map), new PropertyMetadata(1.0));

        public static readonly DependencyProperty HeadingProperty = DependencyProperty.Register(
            "Heading", typeof(double), typeof(Map), new PropertyMetadata(0.0));

        public Location Center
        {
            get { return (Location)this.GetValue(CenterProperty); }
            set { this.SetValue(CenterProperty, value); }
        }

        public double ZoomLevel
        {
            get { return (double)this.GetValue(ZoomLevelProperty); }
            set { this.SetValue(ZoomLevelProperty, value); }
        }

        public double Heading
        {
            get { return (double)this.GetValue(HeadingProperty); }
            set { this.SetValue(HeadingProperty, value); }
        }

        public Location ViewportPointToLocation(Point viewportPoint)
        {
            double worldSize = 256 * Math.Pow(2, this.ZoomLevel);
            double heading = this.Heading * Math.PI / 180;
            double dx = viewportPoint.X - (this.ActualWidth / 2);
            double dy = viewportPoint.Y - (this.ActualHeight / 2);

            // The world pixel of the centre, with x growing east and y growing south.
            double sinLatitude = Math.Sin(this.Center.Latitude * Math.PI / 180);
            double centerX = (this.Center.Longitude + 180) / 360 * worldSize;
            double centerY = (0.5 - (Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI))) * worldSize;

            double x = centerX + (dx * Math.Cos(heading)) - (dy * Math.Sin(heading));
            double y = centerY + (dx * Math.Sin(heading)) + (dy * Math.Cos(heading));

            double latitude = 90 - (360 * Math.Atan(Math.Exp(-(0.5 - (y / worldSize)) * 2 * Math.PI)) / Math.PI);
            double longitude = (x / worldSize * 360) - 180;
            return new Location(latitude, longitude);
        }
    }
}
