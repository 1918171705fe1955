/*
 * Builds the skeletons the tests feed to the first sensor in KinectSensors. Body places every
 * joint at the body's depth: shoulders at X ±0.2 and Y 0.4, head above them, hands hanging at Y
 * -0.15. With replaces one joint and returns the same skeleton, so chained calls all edit one
 * object.
 */
using Microsoft.Kinect;

namespace NuiKinect.Tests
{
    /// <summary>
    /// Skeletons for the stand-in sensor. Body is a person standing upright at depth z, arms down,
    /// every joint tracked; With moves one joint.
    /// </summary>
    internal static class Poses
    {
        internal static KinectSensor Sensor
        {
            // The sensor the view model and controller under test receive frames from.
            get { return KinectSensor.KinectSensors[0]; }
        }

        internal static Skeleton Body(int trackingId, float z)
        {
            var skeleton = new Skeleton
            {
                TrackingId = trackingId,
                TrackingState = SkeletonTrackingState.Tracked,
                Position = new SkeletonPoint { X = 0, Y = 0, Z = z }
            };
            return skeleton
                .With(JointType.Head, 0, 0.6f, z)
                .With(JointType.ShoulderCenter, 0, 0.4f, z)
                .With(JointType.ShoulderLeft, -0.2f, 0.4f, z)
                .With(JointType.ShoulderRight, 0.2f, 0.4f, z)
                .With(JointType.ElbowLeft, -0.25f, 0.1f, z)
                .With(JointType.ElbowRight, 0.25f, 0.1f, z)
                .With(JointType.HandLeft, -0.25f, -0.15f, z)
                .With(JointType.HandRight, 0.25f, -0.15f, z)
                .With(JointType.KneeRight, 0.1f, -0.5f, z);
        }

        /// <summary>
        /// Mutates the skeleton in place, so a skeleton reused after further With calls carries
        /// those edits into later frames. Joints default to Tracked unless a state is given.
        /// </summary>
        internal static Skeleton With(this Skeleton skeleton, JointType jointType, float x, float y, float z,
            JointTrackingState trackingState = JointTrackingState.Tracked)
        {
            skeleton.Joints[jointType] = new Joint
            {
                Position = new SkeletonPoint { X = x, Y = y, Z = z },
                TrackingState = trackingState
            };
            return skeleton;
        }
    }
}
