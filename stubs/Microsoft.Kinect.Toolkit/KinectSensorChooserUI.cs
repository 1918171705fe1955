// Stand-in for KinectSensorChooserUI of Microsoft.Kinect.Toolkit (Kinect for Windows Toolkit 1.8),
// which no registry here serves: a plain control that holds the chooser it is given and draws
// nothing of it.
namespace Microsoft.Kinect.Toolkit
{
    using System.Windows;
    using System.Windows.Controls;

    public class KinectSensorChooserUI : Control
    {
        public static readonly DependencyProperty KinectSensorChooserProperty = DependencyProperty.Register(
            "KinectSensorChooser", typeof(KinectSensorChooser), typeof(KinectSensorChooserUI));

        public KinectSensorChooser KinectSensorChooser
        {
            get { return (KinectSensorChooser)this.GetValue(KinectSensorChooserProperty); }
            set { this.SetValue(KinectSensorChooserProperty, value); }
        }
    }
}
