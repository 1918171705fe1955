// Stand-in for KinectRegion and KinectCircleButton of Microsoft.Kinect.Toolkit.Controls (Kinect for
// Windows Toolkit 1.8), which no registry here serves: plain WPF controls. The region holds the
// sensor it is given and shows its content but draws no hand cursor, and the circle button is an
// ordinary button whose Click comes from the mouse, touch or keyboard.
namespace Microsoft.Kinect.Toolkit.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Kinect;

    public class KinectRegion : ContentControl
    {
        public static readonly DependencyProperty KinectSensorProperty = DependencyProperty.Register(
            "KinectSensor", typeof(KinectSensor), typeof(KinectRegion));

        public KinectSensor KinectSensor
        {
            get { return (KinectSensor)this.GetValue(KinectSensorProperty); }
            set { this.SetValue(KinectSensorProperty, value); }
        }
    }

    public class KinectCircleButton : Button
    {
    }
}
