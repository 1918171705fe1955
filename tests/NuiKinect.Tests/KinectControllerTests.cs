/*
 * Checks that the singleton KinectController follows the nearest tracked skeleton, raises one
 * property notification per frame and maps hand positions onto the display area. A frame with no
 * tracked skeleton leaves every value as it was.
 */
using System.ComponentModel;
using Microsoft.Kinect;
using NuiKinect.ViewModels;
using Xunit;

namespace NuiKinect.Tests
{
    public class KinectControllerTests
    {
        [Fact]
        public void FollowsTheNearestTrackedSkeletonAndNotifiesOncePerFrame()
        {
            // The controller is shared across tests, so the handler is removed in the finally
            // block to keep it from counting later frames.
            KinectController controller = KinectController.GetInstance();
            controller.DisplayAreaWidth = 1000;
            controller.DisplayAreaHeight = 800;
            int notifications = 0;
            PropertyChangedEventHandler count = (sender, e) => notifications++;
            controller.PropertyChanged += count;
            try
            {
                Skeleton far = Poses.Body(1, 2.5f);
                Skeleton notTracked = new Skeleton { TrackingId = 3, TrackingState = SkeletonTrackingState.PositionOnly };
                // Left hand at its shoulder, right hand 0.15 m right of and above its shoulder.
                Skeleton near = Poses.Body(2, 2.0f)
                    .With(JointType.HandLeft, -0.2f, 0.4f, 1.8f)
                    .With(JointType.HandRight, 0.35f, 0.55f, 1.8f);

                // Only far and near are Tracked, and near at Z 2.0 is closer than far at 2.5.
                Poses.Sensor.See(far, notTracked, near);

                Assert.Equal(1, notifications);
                Assert.Same(near, controller.PrimarySkeleton);
                Assert.Equal(2.0, controller.DistanceFromKinect, 3);
                Assert.Equal(1.8, controller.LeftHandJoint.Position.Z, 3);
                var hands = controller.GetHandsPosition();
                // Hands map around their shoulders: the left hand at its shoulder lands at the
                // centre (500, 400). Moving 0.15 m right and up shifts X by 250 of 1000 and Y by
                // 200 of 800, with up giving smaller Y.
                Assert.Equal(500, hands[0].X, 2);
                Assert.Equal(400, hands[0].Y, 2);
                Assert.Equal(750, hands[1].X, 2);
                Assert.Equal(200, hands[1].Y, 2);

                controller.DisplayAreaWidth = 2000;
                Poses.Sensor.See(near);
                Assert.Equal(2, notifications);
                // Doubling the width doubles the mapping: centre 1000 plus 500 gives 1500.
                Assert.Equal(1500, controller.GetHandsPosition()[1].X, 2);

                hands = controller.GetHandsPosition();
                // A frame holding only a skeleton that is not fully tracked raises no notification
                // and keeps the previous skeleton, distance and hand positions.
                Poses.Sensor.See(notTracked);
                Assert.Equal(2, notifications);
                Assert.Same(near, controller.PrimarySkeleton);
                Assert.Equal(2.0, controller.DistanceFromKinect, 3);
                Assert.Equal(hands, controller.GetHandsPosition());
            }
            finally
            {
                controller.PropertyChanged -= count;
            }
        }
    }
}
