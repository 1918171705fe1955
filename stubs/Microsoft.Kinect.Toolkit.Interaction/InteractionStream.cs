// Stand-in for Microsoft.Kinect.Toolkit.Interaction (Kinect for Windows Toolkit 1.8), which no
// registry here serves; the real engine is native code that reads depth images for grips.
// This one works from skeletons alone. After each ProcessSkeleton it raises InteractionFrameReady
// with one UserInfo for each tracked skeleton, whose left and right hand pointers follow this rule:
// - X and Y place the hand in a square 0.6 m wide centred on its own shoulder: X runs from 0 to 1
//   as skeleton X grows (toward the user's right), Y from 0 above the shoulder to 1 below it.
// - A pointer is active while its hand joint is tracked and the hand is higher than its elbow.
// - Of the active hands the one nearer the sensor is primary for the user (the right one on a tie).
// - No grips are detected: every HandEventType is None. The client is not asked about any point.
namespace Microsoft.Kinect.Toolkit.Interaction
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Microsoft.Kinect;

    public enum InteractionHandType
    {
        None,
        Left,
        Right
    }

    public enum InteractionHandEventType
    {
        None,
        Grip,
        GripRelease
    }

    public interface IInteractionClient
    {
        InteractionInfo GetInteractionInfoAtLocation(int skeletonTrackingId, InteractionHandType handType, double x, double y);
    }

    public class InteractionInfo
    {
        public bool IsGripTarget { get; set; }
    }

    public class InteractionHandPointer
    {
        public InteractionHandType HandType { get; internal set; }

        public InteractionHandEventType HandEventType { get; internal set; }

        public bool IsActive { get; internal set; }

        public bool IsPrimaryForUser { get; internal set; }

        public double X { get; internal set; }

        public double Y { get; internal set; }
    }

    public class UserInfo
    {
        public int SkeletonTrackingId { get; internal set; }

        public ReadOnlyCollection<InteractionHandPointer> HandPointers { get; internal set; }
    }

    public sealed class InteractionFrame : IDisposable
    {
        public const int UserInfoArrayLength = 6;

        private readonly UserInfo[] userInfos;

        internal InteractionFrame(UserInfo[] userInfos)
        {
            this.userInfos = userInfos;
        }

        /// <summary>
        /// Fills the array with this frame's users and clears the rest of it.
        /// </summary>
        public void CopyInteractionDataTo(UserInfo[] interactionData)
        {
            Array.Clear(interactionData, 0, interactionData.Length);
            Array.Copy(this.userInfos, interactionData, Math.Min(this.userInfos.Length, interactionData.Length));
        }

        public void Dispose()
        {
        }
    }

    public class InteractionFrameReadyEventArgs : EventArgs
    {
        private readonly InteractionFrame frame;

        internal InteractionFrameReadyEventArgs(InteractionFrame frame)
        {
            this.frame = frame;
        }

        public InteractionFrame OpenInteractionFrame()
        {
            return this.frame;
        }
    }

    public class InteractionStream
    {
        private const float ZoneWidth = 0.6f;

        public InteractionStream(KinectSensor sensor, IInteractionClient interactionClient)
        {
        }

        public event EventHandler<InteractionFrameReadyEventArgs> InteractionFrameReady;

        /// <summary>
        /// The rule above needs no depth, so depth frames are taken and left unread.
        /// </summary>
        public void ProcessDepth(DepthImagePixel[] depthImagePixels, long timestamp)
        {
        }

        public void ProcessSkeleton(Skeleton[] skeletons, Vector4 accelerometerReading, long timestamp)
        {
            UserInfo[] users = skeletons
                .Where(s => s != null && s.TrackingState == SkeletonTrackingState.Tracked)
                .Select(ToUserInfo)
                .ToArray();
            var interactionFrameReady = this.InteractionFrameReady;
            if (interactionFrameReady != null)
            {
                interactionFrameReady(this, new InteractionFrameReadyEventArgs(new InteractionFrame(users)));
            }
        }

        private static UserInfo ToUserInfo(Skeleton skeleton)
        {
            InteractionHandPointer left = ToHandPointer(skeleton, InteractionHandType.Left, JointType.HandLeft, JointType.ElbowLeft, JointType.ShoulderLeft);
            InteractionHandPointer right = ToHandPointer(skeleton, InteractionHandType.Right, JointType.HandRight, JointType.ElbowRight, JointType.ShoulderRight);
            float leftZ = skeleton.Joints[JointType.HandLeft].Position.Z;
            float rightZ = skeleton.Joints[JointType.HandRight].Position.Z;
            right.IsPrimaryForUser = right.IsActive && (!left.IsActive || rightZ <= leftZ);
            left.IsPrimaryForUser = left.IsActive && !right.IsPrimaryForUser;
            return new UserInfo
            {
                SkeletonTrackingId = skeleton.TrackingId,
                HandPointers = new ReadOnlyCollection<InteractionHandPointer>(new[] { left, right })
            };
        }

        private static InteractionHandPointer ToHandPointer(Skeleton skeleton, InteractionHandType handType, JointType hand, JointType elbow, JointType shoulder)
        {
            Joint handJoint = skeleton.Joints[hand];
            SkeletonPoint shoulderPosition = skeleton.Joints[shoulder].Position;
            bool tracked = handJoint.TrackingState == JointTrackingState.Tracked;
            return new InteractionHandPointer
            {
                HandType = handType,
                HandEventType = InteractionHandEventType.None,
                IsActive = tracked && handJoint.Position.Y > skeleton.Joints[elbow].Position.Y,
                X = 0.5 + ((handJoint.Position.X - shoulderPosition.X) / ZoneWidth),
                Y = 0.5 + ((shoulderPosition.Y - handJoint.Position.Y) / ZoneWidth)
            };
        }
    }
}
