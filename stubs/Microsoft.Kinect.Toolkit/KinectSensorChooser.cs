// Stand-in for KinectSensorChooser of Microsoft.Kinect.Toolkit (Kinect for Windows Toolkit 1.8),
// which no registry here serves. Start chooses the first connected sensor, starts it and reports
// it through KinectChanged; it does not watch for sensors plugged in or out later.
namespace Microsoft.Kinect.Toolkit
{
    using System;
    using System.Linq;
    using Microsoft.Kinect;

    public class KinectSensorChooser
    {
        public event EventHandler<KinectChangedEventArgs> KinectChanged;

        public KinectSensor Kinect { get; private set; }

        public void Start()
        {
            KinectSensor sensor = KinectSensor.KinectSensors.FirstOrDefault(s => s.Status == KinectStatus.Connected);
            if (sensor == null || sensor == this.Kinect)
            {
                return;
            }

            sensor.Start();
            KinectSensor oldSensor = this.Kinect;
            this.Kinect = sensor;
            var kinectChanged = this.KinectChanged;
            if (kinectChanged != null)
            {
                kinectChanged(this, new KinectChangedEventArgs(oldSensor, sensor));
            }
        }
    }

    public class KinectChangedEventArgs : EventArgs
    {
        public KinectChangedEventArgs(KinectSensor oldSensor, KinectSensor newSensor)
        {
            this.OldSensor = oldSensor;
            this.NewSensor = newSensor;
        }

        public KinectSensor OldSensor { get; private set; }

        public KinectSensor NewSensor { get; private set; }
    }
}
