/*
 * Exercises GameControllerViewModel by feeding skeleton frames to the sensor and checking the
 * resulting flags, hand states and debug text. The tests also check the key events that native
 * code writes to standard error. xUnit builds a new class instance for every test, so each test
 * gets a fresh view model. The fact test shows that a pose sets the flags and presses the keys,
 * and that a neutral pose afterwards clears them and releases the keys. The theory fixes the depth
 * bands that decide the left hand's interaction state.
 */
using Microsoft.Kinect;
using NuiKinect.ViewModels;
using Xunit;

namespace NuiKinect.Tests
{
    public class GameControllerViewModelTests
    {
        private readonly GameControllerViewModel viewModel = new GameControllerViewModel();

        [Fact]
        public void PoseSetsItsFlagsPressesItsKeysAndShowsThem()
        {
            // Right hand above the head, left hand lower than the right and pushed far in front of
            // the shoulders, shoulders in front of the knee.
            Skeleton pose = Poses.Body(1, 2.0f)
                .With(JointType.HandRight, 0.25f, 0.8f, 1.9f)
                .With(JointType.HandLeft, -0.1f, 0.3f, 1.3f)
                .With(JointType.KneeRight, 0.1f, -0.5f, 2.2f);

            // Capture returns what native code wrote to standard error while the frame was
            // processed, and the key assertions below search that text.
            string keys = StandardError.Capture(() => Poses.Sensor.See(pose));

            Assert.True(this.viewModel.PressEnter);
            // The left hand at Y 0.3 is lower than the right at Y 0.8, which is why turning left
            // is set and turning right is not.
            Assert.True(this.viewModel.TurnLeft);
            // The shoulders at Z 2.0 are nearer the sensor than the knee at Z 2.2.
            Assert.True(this.viewModel.GoForward);
            Assert.False(this.viewModel.PressEsc);
            Assert.False(this.viewModel.TurnRight);
            Assert.False(this.viewModel.GoBack);
            // The left hand at Z 1.3 is 0.7 m in front of shoulders at Z 2.0 and within their X
            // span. The right hand, at X 0.25 and only 0.1 m in front, stays None.
            Assert.Equal(HandInteractionState.InContact, this.viewModel.LeftHandVolumeInteractionState);
            Assert.Equal(HandInteractionState.None, this.viewModel.RightHandVolumeInteractionState);
            Assert.Contains("Turn Left True", this.viewModel.DebugMessage);
            Assert.Contains("Go Forward True", this.viewModel.DebugMessage);
            Assert.Contains("Left Hand State InContact", this.viewModel.DebugMessage);
            Assert.Contains("Enter True", this.viewModel.DebugMessage);
            // Enter, Left for turning left, Up for going forward and A for the left hand in contact.
            Assert.Contains("scan code 0x1c down", keys);
            Assert.Contains("scan code 0xe04b down", keys);
            Assert.Contains("scan code 0xe048 down", keys);
            Assert.Contains("scan code 0x1e down", keys);
            // Two other keys are reported as released in the same frame.
            Assert.Contains("scan code 0xe050 up", keys);
            Assert.Contains("scan code 0xe04d up", keys);

            // The neutral body from Poses clears every flag, and each key pressed by the first
            // frame is reported as released.
            keys = StandardError.Capture(() => Poses.Sensor.See(Poses.Body(1, 2.0f)));

            Assert.False(this.viewModel.PressEnter);
            Assert.False(this.viewModel.TurnLeft);
            Assert.False(this.viewModel.GoForward);
            Assert.Equal(HandInteractionState.None, this.viewModel.LeftHandVolumeInteractionState);
            Assert.Contains("Turn Left False", this.viewModel.DebugMessage);
            Assert.Contains("Enter False", this.viewModel.DebugMessage);
            Assert.Contains("scan code 0x1c up", keys);
            Assert.Contains("scan code 0xe04b up", keys);
            Assert.Contains("scan code 0xe048 up", keys);
            Assert.Contains("scan code 0x1e up", keys);
        }

        /// <summary>
        /// The left shoulder stands at Z 2.0: depth bands are measured from the nearer shoulder,
        /// inside the box the two shoulders span, for a tracked hand only.
        /// </summary>
        [Theory]
        [InlineData(-0.1f, 1.8f, 2.0f, JointTrackingState.Tracked, HandInteractionState.Hover)]
        [InlineData(-0.1f, 1.5f, 2.0f, JointTrackingState.Tracked, HandInteractionState.AlmostInContact)]
        [InlineData(-0.1f, 1.4f, 2.0f, JointTrackingState.Tracked, HandInteractionState.InContact)]
        [InlineData(-0.1f, 1.5f, 1.7f, JointTrackingState.Tracked, HandInteractionState.Hover)]
        [InlineData(-0.1f, 0.0f, 2.0f, JointTrackingState.Tracked, HandInteractionState.None)]
        [InlineData(-0.1f, 2.1f, 2.0f, JointTrackingState.Tracked, HandInteractionState.None)]
        [InlineData(-0.5f, 1.4f, 2.0f, JointTrackingState.Tracked, HandInteractionState.None)]
        [InlineData(-0.1f, 1.4f, 2.0f, JointTrackingState.Inferred, HandInteractionState.None)]
        public void HandStateFollowsTheDepthBandsInFrontOfTheShoulders(
            float handX, float handZ, float rightShoulderZ, JointTrackingState trackingState, HandInteractionState expected)
        {
            // Traced with the left shoulder at 2.0: 0.2 m in front gives Hover, 0.5
            // AlmostInContact and 0.6 InContact. With the right shoulder at 1.7, the 1.5 hand is
            // only 0.2 in front of it, giving Hover. Hands 2.0 m in front, behind the shoulders,
            // at X -0.5, or only inferred give None.
            Skeleton pose = Poses.Body(1, 2.0f)
                .With(JointType.ShoulderRight, 0.2f, 0.4f, rightShoulderZ)
                .With(JointType.HandLeft, handX, 0.3f, handZ, trackingState);

            StandardError.Capture(() => Poses.Sensor.See(pose));

            Assert.Equal(expected, this.viewModel.LeftHandVolumeInteractionState);
        }
    }
}
