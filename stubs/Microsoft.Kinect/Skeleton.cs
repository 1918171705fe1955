// Stand-in for the skeleton types of Microsoft.Kinect.dll (Kinect for Windows SDK 1.8), which no
// registry here serves. Only the types and members that NuiKinect uses; positions are in metres in
// the sensor's space: X toward the user's right, Y up, Z away from the sensor.
namespace Microsoft.Kinect
{
    using System;

    public enum JointType
    {
        Head,
        ShoulderCenter,
        ShoulderLeft,
        ShoulderRight,
        ElbowLeft,
        ElbowRight,
        HandLeft,
        HandRight,
        KneeRight
    }

    public enum JointTrackingState
    {
        NotTracked,
        Inferred,
        Tracked
    }

    public enum SkeletonTrackingState
    {
        NotTracked,
        PositionOnly,
        Tracked
    }

    public struct SkeletonPoint
    {
        public float X { get; set; }

        public float Y { get; set; }

        public float Z { get; set; }
    }

    public struct Joint
    {
        public SkeletonPoint Position { get; set; }

        public JointTrackingState TrackingState { get; set; }
    }

    /// <summary>
    /// One joint for each JointType.
    /// </summary>
    public class JointCollection
    {
        private readonly Joint[] joints = new Joint[Enum.GetValues(typeof(JointType)).Length];

        public Joint this[JointType jointType]
        {
            get { return this.joints[(int)jointType]; }
            set { this.joints[(int)jointType] = value; }
        }
    }

    public class Skeleton
    {
        public Skeleton()
        {
            this.Joints = new JointCollection();
        }

        public int TrackingId { get; set; }

        public SkeletonTrackingState TrackingState { get; set; }

        public SkeletonPoint Position { get; set; }

        public JointCollection Joints { get; set; }
    }

    /// <summary>
    /// An accelerometer reading in units of gravity.
    /// </summary>
    public struct Vector4
    {
        public float X { get; set; }

        public float Y { get; set; }

        public float Z { get; set; }

        public float W { get; set; }
    }
}
