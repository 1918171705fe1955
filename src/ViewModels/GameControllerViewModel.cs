namespace NuiKinect.ViewModels
{
  using System.ComponentModel;

  using Microsoft.Kinect;


  /// <summary>
  /// Turns the primary skeleton into game key presses on every change reported by KinectController.
  /// Distances are in metres, and Z grows away from the camera.
  /// </summary>
  public class GameControllerViewModel : ViewModelBase
  {
    private string debugMessage;

    public string DebugMessage
    {
      get
      {
        return this.debugMessage;
      }

      set
      {
        this.debugMessage = value;
        this.OnPropertyChanged("DebugMessage");
      }
    }

    private SpecificGameInteractionType currentSpecificGameInteractionType = SpecificGameInteractionType.SplitSecond;

    private enum GameInteractionType
    {
      Shooter, 
      Racing, 
      Flight
    }

    private enum SpecificGameInteractionType
    {
      CounterStrike, 
      MicrosoftFlightSimulator, 
      SplitSecond, 
      MortalKombatKomleteEdition
    }

    private KinectController kinectController;

    private const uint maxCounter = 50;

    public uint UpCounter;
    public uint DownCounter;
    public uint LeftCounter;
    public uint RightCounter;

    private static string JointToString(SkeletonPoint jointPoint)
    {
      return "X " + jointPoint.X.ToString("N2") + " Y " + jointPoint.Y.ToString("N2") + " Z " + jointPoint.Z.ToString("N2");
    }

    /// <summary>
    /// The box spans 0.2 beyond each joint in X. In Y it runs from 0.2 below the left joint to 0.2
    /// above the right joint. Because the bounds come from two different joints, a tilted pair of
    /// shoulders tilts the box.
    /// </summary>
    private static bool JointIsInside(SkeletonPoint hand, SkeletonPoint leftJoint, SkeletonPoint rightJoint)
    {
      return hand.X - leftJoint.X > -0.2f && hand.X - rightJoint.X < 0.2f && hand.Y > leftJoint.Y - 0.2f && hand.Y < rightJoint.Y + 0.2f;
    }

    /// <summary>
    /// Returns None when the hand is outside the box or not fully tracked. Otherwise the state
    /// depends on how far the hand sits in front of the nearer joint.
    /// </summary>
    private static HandInteractionState GetHandInteractionState(SkeletonPoint hand, SkeletonPoint leftJoint, SkeletonPoint rightJoint, Joint joint)
    {
      // A smaller Z is nearer the camera, so every depth band is measured from whichever shoulder
      // is closer.
      var nearerJoint = leftJoint.Z < rightJoint.Z ? leftJoint : rightJoint;

      var result = HandInteractionState.None;
      if (!JointIsInside(hand, leftJoint, rightJoint) || joint.TrackingState != JointTrackingState.Tracked)
      {
        return result;
      }

      // With the nearer shoulder at Z 2.0, a hand at 1.8 is Hover, 1.5 is AlmostInContact and 1.4
      // is InContact. A hand behind 2.0 stays None.
      if (hand.Z >= nearerJoint.Z - 0.35f && hand.Z <= nearerJoint.Z)
      {
        result = HandInteractionState.Hover;
      }

      if (hand.Z >= nearerJoint.Z - 0.55f && hand.Z < nearerJoint.Z - 0.35f)
      {
        result = HandInteractionState.AlmostInContact;
      }

      // The hand.Z > 0 check keeps a zero depth from counting as contact.
      if (hand.Z > 0.0f && hand.Z < nearerJoint.Z - 0.55f)
      {
        result = HandInteractionState.InContact;
      }

      return result;
    }

    public HandInteractionState RightHandVolumeInteractionState { get; set; }
    public HandInteractionState LeftHandVolumeInteractionState { get; set; }

    public bool PressEsc { get; set; }

    public bool PressEnter { get; set; }

    public bool GoBack { get; set; }

    public bool GoForward { get; set; }

    public bool TurnRight { get; set; }

    public bool TurnLeft { get; set; }

    public GameControllerViewModel()
    {
      // Listens to the shared KinectController, so every property change reruns the mapping below.
      this.kinectController = KinectController.GetInstance();
      this.kinectController.PropertyChanged += this.OnKinectControllerPropertyChanged;
      this.kinectController.activateCursor = true;
    }

    private void OnKinectControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var primarySkeleton = this.kinectController.PrimarySkeleton;
      JointCollection joints = primarySkeleton.Joints;
      Joint headJoint = joints[JointType.Head];
      Joint leftHandJoint = joints[JointType.HandLeft];
      Joint rightHandJoint = joints[JointType.HandRight];
      Joint leftShoulderJoint = joints[JointType.ShoulderLeft];
      Joint rightShoulderJoint = joints[JointType.ShoulderRight];
      Joint rightKnee = joints[JointType.KneeRight];
      // Only SplitSecond produces input. The field never changes, and every other value does
      // nothing.
      switch (this.currentSpecificGameInteractionType)
      {
        case SpecificGameInteractionType.SplitSecond:
          // A hand counts as raised when it is more than 0.1 above the head.
          this.PressEnter = rightHandJoint.Position.Y - headJoint.Position.Y > 0.1;
          this.PressEsc = leftHandJoint.Position.Y - headJoint.Position.Y > 0.1;

          // Steering compares the two hands. When the left hand is more than 0.1 below the right,
          // TurnLeft is set. Within ±0.1 of each other, neither turn is set.
          this.TurnLeft = leftHandJoint.Position.Y - rightHandJoint.Position.Y < -0.1;
          this.TurnRight = leftHandJoint.Position.Y - rightHandJoint.Position.Y > 0.1;

          // Leaning forward is tested by comparing shoulder depth with knee depth. For example, a
          // shoulder at 1.90 and a knee at 2.05 set GoForward.
          this.GoForward = leftShoulderJoint.Position.Z - rightKnee.Position.Z < -0.1;
          this.GoBack = leftShoulderJoint.Position.Z - rightKnee.Position.Z > 0.1;
          this.LeftHandVolumeInteractionState = GetHandInteractionState(leftHandJoint.Position, leftShoulderJoint.Position, rightShoulderJoint.Position, leftHandJoint);
          this.RightHandVolumeInteractionState = GetHandInteractionState(rightHandJoint.Position, leftShoulderJoint.Position, rightShoulderJoint.Position, rightHandJoint);

          DebugMessage = "Left Hand Y " + leftHandJoint.Position.Y.ToString("N2") + "\n"
                         + "Right Hand Y " + rightHandJoint.Position.Y.ToString("N2") + "\n"
                         + "Turn Left " + this.TurnLeft + "\n"
                         + "Turn Right " + this.TurnRight + "\n"
                         + "Left Knee Z " + leftShoulderJoint.Position.Z.ToString("N2") + "\n"
                         + "Right Knee Z " + rightKnee.Position.Z.ToString("N2") + "\n"
                         + "Go Forward " + this.GoForward + "\n"
                         + "Go Back " + this.GoBack + "\n"
                         + "Left Hand State " + this.LeftHandVolumeInteractionState + "\n"
                         + "Right Hand State " + this.RightHandVolumeInteractionState + "\n"
                         + "Enter " + this.PressEnter + "\n"
                         + "Esc " + this.PressEsc;

          // Each key is sent every update with its current flag, so it is released as soon as the
          // pose ends.
          KeyboardInjection.Send(KeyboardInputSequence.Enter, this.PressEnter);
          KeyboardInjection.Send(KeyboardInputSequence.Escape, this.PressEsc);
          KeyboardInjection.Send(KeyboardInputSequence.Left, this.TurnLeft);
          KeyboardInjection.Send(KeyboardInputSequence.Right, this.TurnRight);
          KeyboardInjection.Send(KeyboardInputSequence.Up, this.GoForward);
          KeyboardInjection.Send(KeyboardInputSequence.Down, this.GoBack);

          // Only InContact presses A. Every other state releases it.
          switch (this.LeftHandVolumeInteractionState)
          {
            case HandInteractionState.InContact:
              KeyboardInjection.Send(KeyboardInputSequence.A, true);
              break;

            case HandInteractionState.None:
              KeyboardInjection.Send(KeyboardInputSequence.A, false);
              break;

            case HandInteractionState.Hover:
              KeyboardInjection.Send(KeyboardInputSequence.A, false);
              break;

            case HandInteractionState.AlmostInContact:
              KeyboardInjection.Send(KeyboardInputSequence.A, false);
              break;
          }

          // Only InContact presses S. Every other state releases it.
          switch (this.RightHandVolumeInteractionState)
          {
            case HandInteractionState.InContact:
              KeyboardInjection.Send(KeyboardInputSequence.S, true);
              break;

            case HandInteractionState.None:
              KeyboardInjection.Send(KeyboardInputSequence.S, false);
              break;

            case HandInteractionState.Hover:
              KeyboardInjection.Send(KeyboardInputSequence.S, false);
              break;

            case HandInteractionState.AlmostInContact:
              KeyboardInjection.Send(KeyboardInputSequence.S, false);
              break;
          }

          break;

        case SpecificGameInteractionType.MortalKombatKomleteEdition:
          break;
      }
    }
  }
}
