// Stand-in for the sensor of Microsoft.Kinect.dll (Kinect for Windows SDK 1.8), which no registry
// here serves. There is no device: KinectSensors holds one connected stand-in sensor, and what it
// "sees" is handed to it through See, a method of its own that the real SDK does not have. See
// raises a depth frame and a skeleton frame for the skeletons it is given, 33 ms apart like the
// real 30 frames a second. The stand-in measures no depth, so its depth frames hold no pixels.
namespace Microsoft.Kinect
{
    using System;
    using System.Collections.ObjectModel;

    public enum KinectStatus
    {
        Disconnected,
        Connected
    }

    public sealed class KinectSensor
    {
        private static readonly ReadOnlyCollection<KinectSensor> Sensors =
            new ReadOnlyCollection<KinectSensor>(new[] { new KinectSensor { Status = KinectStatus.Connected } });

        private bool running;
        private long timestamp;

        private KinectSensor()
        {
            this.SkeletonStream = new SkeletonStream();
            this.DepthStream = new DepthImageStream();
        }

        public event EventHandler<DepthImageFrameReadyEventArgs> DepthFrameReady;

        public event EventHandler<SkeletonFrameReadyEventArgs> SkeletonFrameReady;

        public static ReadOnlyCollection<KinectSensor> KinectSensors
        {
            get { return Sensors; }
        }

        public KinectStatus Status { get; private set; }

        public SkeletonStream SkeletonStream { get; private set; }

        public DepthImageStream DepthStream { get; private set; }

        public void Start()
        {
            this.running = true;
        }

        /// <summary>
        /// The stand-in sensor stands level, so gravity points straight down.
        /// </summary>
        public Vector4 AccelerometerGetCurrentReading()
        {
            return new Vector4 { Y = -1 };
        }

        /// <summary>
        /// Stand-in only: raises the frames of the enabled streams for the skeletons in view.
        /// Nothing is raised until the sensor has been started.
        /// </summary>
        public void See(params Skeleton[] skeletons)
        {
            if (!this.running)
            {
                return;
            }

            this.timestamp += 33;
            var depthFrameReady = this.DepthFrameReady;
            if (this.DepthStream.IsEnabled && depthFrameReady != null)
            {
                depthFrameReady(this, new DepthImageFrameReadyEventArgs(new DepthImageFrame(this.timestamp)));
            }

            var skeletonFrameReady = this.SkeletonFrameReady;
            if (this.SkeletonStream.IsEnabled && skeletonFrameReady != null)
            {
                skeletonFrameReady(this, new SkeletonFrameReadyEventArgs(new SkeletonFrame(skeletons, this.timestamp)));
            }
        }
    }

    public class SkeletonStream
    {
        public bool IsEnabled { get; private set; }

        public void Enable()
        {
            this.IsEnabled = true;
        }
    }

    public class DepthImageStream
    {
        public bool IsEnabled { get; private set; }

        public void Enable()
        {
            this.IsEnabled = true;
        }
    }

    /// <summary>
    /// One depth pixel; the stand-in never makes any.
    /// </summary>
    public struct DepthImagePixel
    {
    }

    public sealed class DepthImageFrame : IDisposable
    {
        internal DepthImageFrame(long timestamp)
        {
            this.Timestamp = timestamp;
        }

        public long Timestamp { get; private set; }

        public int PixelDataLength
        {
            get { return 0; }
        }

        public void CopyDepthImagePixelDataTo(DepthImagePixel[] pixelData)
        {
        }

        public void Dispose()
        {
        }
    }

    public sealed class SkeletonFrame : IDisposable
    {
        private readonly Skeleton[] skeletons;

        internal SkeletonFrame(Skeleton[] skeletons, long timestamp)
        {
            this.skeletons = skeletons;
            this.Timestamp = timestamp;
        }

        public long Timestamp { get; private set; }

        public int SkeletonArrayLength
        {
            get { return this.skeletons.Length; }
        }

        public void CopySkeletonDataTo(Skeleton[] skeletonData)
        {
            Array.Copy(this.skeletons, skeletonData, this.skeletons.Length);
        }

        public void Dispose()
        {
        }
    }

    public class DepthImageFrameReadyEventArgs : EventArgs
    {
        private readonly DepthImageFrame frame;

        internal DepthImageFrameReadyEventArgs(DepthImageFrame frame)
        {
            this.frame = frame;
        }

        public DepthImageFrame OpenDepthImageFrame()
        {
            return this.frame;
        }
    }

    public class SkeletonFrameReadyEventArgs : EventArgs
    {
        private readonly SkeletonFrame frame;

        internal SkeletonFrameReadyEventArgs(SkeletonFrame frame)
        {
            this.frame = frame;
        }

        public SkeletonFrame OpenSkeletonFrame()
        {
            return this.frame;
        }
    }
}
