using System.Windows;
using System.Windows.Controls;
using NuiKinect.ViewModels;

namespace NuiKinect
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
		private KinectController kinectController;

		public MainWindow()
        {
            InitializeComponent();

			this.kinectController = KinectController.GetInstance();

			// Input comes from body gestures, so the mouse pointer is hidden.
			this.Cursor = System.Windows.Input.Cursors.None;
        }

        /// <summary>
        /// Runs on Loaded because MainGrid's ActualWidth and ActualHeight stay zero until the first
        /// layout pass, so reading them earlier would give the controller a zero-size area.
        /// </summary>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // set up the current size of the display area
            this.kinectController.DisplayAreaWidth = MainGrid.ActualWidth;
            this.kinectController.DisplayAreaHeight = MainGrid.ActualHeight;

            // set up the Kinect sensor chooser UI
            this.sensorChooserUi.KinectSensorChooser = this.kinectController.KinectSensorChooser;

            // make the kinect sensor available to child views
            this.kinectRegion.KinectSensor = this.kinectController.KinectSensor;
        }

		/// <summary>
		/// Click handler of the KinectCircleButton.
		/// </summary>
		private void OnSwitchModeClick(object sender, RoutedEventArgs e)
		{
			BingMapsViewModel.SwitchInteractionMode();
		}
		
	}
}
