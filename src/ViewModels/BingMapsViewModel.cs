using Microsoft.Kinect;
using Microsoft.Kinect.Toolkit;
using Microsoft.Kinect.Toolkit.Interaction;
using Microsoft.Maps.MapControl.WPF;
using NuiKinect.Models;
using NuiKinect.Services;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace NuiKinect.ViewModels
{
    /// <summary>
    /// Drives the map from Kinect skeleton and hand data. Each controller property change runs one
    /// pass of OnKinectControllerPropertyChanged. That pass compares the new hand positions with
    /// those from the previous pass and turns the differences into pan, zoom and heading changes,
    /// according to the current static modes.
    /// </summary>
    public class BingMapsViewModel : ViewModelBase
    {

        //Interaction Modes
        #region Interaction Modes Varaibles

        public static HandPanInteractionType currentPanInteraction = HandPanInteractionType.Regular;
        /// <summary>
        /// The mode fields are static so the static SwitchInteractionMode can change them, and
        /// every instance reads the same modes. SwitchInteractionMode changes only pan, zoom and
        /// rotation.
        /// </summary>
        public static HandZoomInteractionType currentZoomInteraction = HandZoomInteractionType.Regular;
        public static HandRotationInteractionType currentRotationInteraction = HandRotationInteractionType.None;
        public static FullBodyPanInteractionType currentFullBodyPanInteraction = FullBodyPanInteractionType.None;
        public static FullBodyZoomInteractionType currentFullBodyZoomInteraction = FullBodyZoomInteractionType.DistanceZoom;
        public static FullBodyRotationInteractionType currentFullBodyRotationInteraction = FullBodyRotationInteractionType.None;
        public static HeadPanInteractionType currentHeadPanInteraction = HeadPanInteractionType.None;
        public static HeadZoomInteractionType currentHeadZoomInteraction = HeadZoomInteractionType.None;
        public static HeadRotationInteractionType currentHeadRotationInteraction = HeadRotationInteractionType.None;
        #endregion

        #region Private variables
        /// <summary>
        /// Last distance read from the controller, used only by DistanceZoom. It starts at 3, so
        /// the first pass compares against 3. It stays at 3 while another full-body zoom mode is
        /// active.
        /// </summary>
        private double distanceFromKinect = 3;
        /// <summary>
        /// At or below this distance hand gestures are switched off and the user is told to use the
        /// touch display.
        /// </summary>
        private readonly double minDistanceForTouchLess = 1;

        /// <summary>
        /// Distance between the two cursors on the previous pass, in the units
        /// GetDistanceBetweenPoints returns. The Regular and InteractionVolume zoom modes refresh
        /// it on every pass. A zoom therefore reflects only movement made while both hands qualify,
        /// and does not jump when they start to.
        /// </summary>
        private double distanceBetweenTwoHands;


        /// <summary>
        /// Recomputed each pass from the distance check; false suppresses every hand gesture below.
        /// </summary>
        Boolean isKinectInteractionActivated = true;


        /// <summary>
        /// Every zoom path clamps MapZoomLevel into [minZoomLevel, maxZoomLevel].
        /// </summary>
        private readonly double maxZoomLevel = 21;
        private readonly double minZoomLevel = 2;


        /// <summary>
        /// Static so the static SwitchInteractionMode can tell whether a view model exists yet. It
        /// returns early until the constructor has run.
        /// </summary>
        static bool isMapExist = false;

        //Fields
        private int leftEllipseRadius = 140;
        /// <summary>
        /// Cursor diameters in screen units. They are recalculated from hand depth each pass, and
        /// the hand coordinate getters subtract half of them.
        /// </summary>
        private int rightEllipseRadius = 140;
        private KinectController kinectController;

        //true - Multitouch service will be activated, otherwise - not
        private bool activateMultitouchInjectionService = false;
        /// <summary>
        /// Created only when activateMultitouchInjectionService is true at construction;
        /// ItIsTimeForTouchInjection uses it directly.
        /// </summary>
        private TouchInjectionService touchInjectionService;
        /// <summary>
        /// Counts passes with the right hand raised above the head; see the end of
        /// OnKinectControllerPropertyChanged.
        /// </summary>
        private int counter = 0;

        private InteractionHandEventType leftHandInteractionType;

        private InteractionHandEventType rightHandInteractionType;

        private string colorLeft;

        private string colorRight;

        private string ellipseFillColorLeft;
        
        private string ellipseFillColorRight;

        private double leftHandX;

        private double leftHandY;

        private bool isLeftHandGrip;

        private double rightHandX;

        private double rightHandY;

        private bool isRightHandGrip;

        private KinectSensorChooser sensorChooser;
        private KinectSensor sensor;
        /// <summary>
        /// Set only while null, on the first pass, and from then on it marks that a previous pass
        /// exists. Later passes read the joints of the current skeleton through a local variable of
        /// the same name.
        /// </summary>
        private JointCollection primarySkeletonJoints;


        private double leftElbowJointX;

        private double leftElbowJointY;

        private double rightElbowJointX;

        private double rightElbowJointY;

        private double leftHandJointX;

        private double leftHandJointY;

        private double leftHandJointZ;

        private double rightHandJointX;

        private double rightHandJointY;

        private double rightHandJointZ;

        private BingMapsModel bingMap;

        private string distanceMessage;

        private string messageForUser;
        private string messageForUserColor;

        /// <summary>
        /// Index into the mode table of SwitchInteractionMode. Starting at 6 means the first switch
        /// lands on mode 7, since (6 + 1) % 11 = 7.
        /// </summary>
        private static int interactionState = 6;
        /// <summary>
        /// While true, the next controller event puts the map back to its default center, zoom and
        /// heading. It starts true and is set again on every mode switch.
        /// </summary>
        private static bool resetBingMap = true;
        #endregion

        #region Properties
        public String MessageForUser
        {
            get { return messageForUser; }
            set
            {
                messageForUser = value;
                OnPropertyChanged("MessageForUser");
            }
        }

        public String MessageForUserColor
        {
            get { return messageForUserColor; }
            set
            {
                messageForUserColor = value;
                OnPropertyChanged("MessageForUserColor");
            }
        }

        public String DistanceMessage
        {
            get { return distanceMessage; }
            set
            {
                distanceMessage = value;
                OnPropertyChanged("DistanceMessage");
            }
        }

        public int LeftEllipseRadius
        {
            get { return leftEllipseRadius; }
            set
            {
                leftEllipseRadius = value;
                OnPropertyChanged("LeftEllipseRadius");
            }
        }

        public int RightEllipseRadius
        {
            get { return rightEllipseRadius; }
            set
            {
                rightEllipseRadius = value;
                OnPropertyChanged("RightEllipseRadius");
            }
        }

        #region Kinect Bind Properties
        public InteractionHandEventType LeftHandInteractionType
        {
            get { return leftHandInteractionType; }
            set
            {
                leftHandInteractionType = value;
                OnPropertyChanged("LeftHandInteractionType");
            }
        }

        public InteractionHandEventType RightHandInteractionType
        {
            get { return rightHandInteractionType; }
            set
            {
                rightHandInteractionType = value;
                OnPropertyChanged("RightHandInteractionType");
            }
        }

        public string ColorLeft
        {
            get { return colorLeft; }
            set
            {
                colorLeft = value;
                OnPropertyChanged("ColorLeft");
            }
        }

        public string ColorRight
        {
            get { return colorRight; }
            set
            {
                colorRight = value;
                OnPropertyChanged("ColorRight");
            }
        }


        public String EllipseFillColorLeft
        {
            get { return ellipseFillColorLeft; }
            set
            {
                ellipseFillColorLeft = value;
                OnPropertyChanged("EllipseFillColorLeft");
            }
        }

        public String EllipseFillColorRight
        {
            get { return ellipseFillColorRight; }
            set
            {
                ellipseFillColorRight = value;
                OnPropertyChanged("EllipseFillColorRight");
            }
        }

        public double LeftHandX
        {
            // Returns the stored point minus half the radius, using integer division. With radius
            // 141 a stored X of 500 reads back as 430. Values read back therefore differ from the
            // values set, and the offset changes whenever the radius does. Touch injection uses
            // the backing fields, not these getters.
            get { return leftHandX - LeftEllipseRadius / 2; }   //do not draw the cursor in the middle
            set
            {
                leftHandX = value;
                OnPropertyChanged("LeftHandX");
            }
        }

        public double LeftHandY
        {
            get { return leftHandY - LeftEllipseRadius / 2; }    //do not draw the cursor in the middle
            set
            {
                leftHandY = value;
                OnPropertyChanged("LeftHandY");
            }
        }

        public bool IsLeftHandGrip
        {
            get { return isLeftHandGrip; }
            set
            {
                isLeftHandGrip = value;
                OnPropertyChanged("IsLeftHandGrip");
            }
        }

        public double RightHandX
        {
            get { return rightHandX - RightEllipseRadius / 2; }   //do not draw the cursor in the middle
            set
            {
                rightHandX = value;
                OnPropertyChanged("RightHandX");
            }
        }

        public double RightHandY
        {
            get { return rightHandY - RightEllipseRadius / 2; }  //do not draw the cursor in the middle
            set
            {
                rightHandY = value;
                OnPropertyChanged("RightHandY");
            }
        }

        public bool IsRightHandGrip
        {
            get { return isRightHandGrip; }
            set
            {
                isRightHandGrip = value;
                OnPropertyChanged("IsRightHandGrip");
            }
        }

        public KinectSensorChooser SensorChooser
        {
            get { return sensorChooser; }
            set
            {
                sensorChooser = value;
                OnPropertyChanged("SensorChooser");
            }
        }

        public KinectSensor Sensor
        {
            get { return sensor; }
            set
            {
                sensor = value;
                OnPropertyChanged("Sensor");
            }
        }

        /// <summary>
        /// The setter raises no change notification.
        /// </summary>
        public JointCollection PrimarySkeletonJoints
        {
            get { return primarySkeletonJoints; }
            private set
            {
                primarySkeletonJoints = value;
            }
        }
        
        public double LeftElbowJointX
        {
            get { return leftElbowJointX; }
            set
            {
                leftElbowJointX = value;
                OnPropertyChanged("LeftElbowJointX");
            }
        }

        public double LeftElbowJointY
        {
            get { return leftElbowJointY; }
            set
            {
                leftElbowJointY = value;
                OnPropertyChanged("LeftElbowJointY");
            }
        }

        public double RightElbowJointX
        {
            get { return rightElbowJointX; }
            set
            {
                rightElbowJointX = value;
                OnPropertyChanged("RightElbowJointX");
            }
        }

        public double RightElbowJointY
        {
            get { return rightElbowJointY; }
            set
            {
                rightElbowJointY = value;
                OnPropertyChanged("RightElbowJointY");
            }
        }

        public double LeftHandJointX
        {
            get { return leftHandJointX; }
            set
            {
                leftHandJointX = value;
                OnPropertyChanged("LeftHandJointX");
            }
        }

        public double LeftHandJointY
        {
            get { return leftHandJointY; }
            set
            {
                leftHandJointY = value;
                OnPropertyChanged("LeftHandJointY");
            }
        }

        public double LeftHandJointZ
        {
            get { return leftHandJointZ; }
            set
            {
                leftHandJointZ = value;
                OnPropertyChanged("LeftHandJointZ");
            }
        }

        public double RightHandJointX
        {
            get { return rightHandJointX; }
            set
            {
                rightHandJointX = value;
                OnPropertyChanged("RightHandJointX");
            }
        }

        public double RightHandJointY
        {
            get { return rightHandJointY; }
            set
            {
                rightHandJointY = value;
                OnPropertyChanged("RightHandJointY");
            }
        }

        public double RightHandJointZ
        {
            get { return rightHandJointZ; }
            set
            {
                rightHandJointZ = value;
                OnPropertyChanged("RightHandJointZ");
            }
        }
        #endregion

        #region BingMap Properties
        /// <summary>
        /// Must be called with the Map control before any pass with a tracked hand. The viewport
        /// conversions in OnKinectControllerPropertyChanged call refBingMap directly.
        /// </summary>
        public static void SetBingMapRef(ref Map map)
        {
            refBingMap = map;
        }

        /// <summary>
        /// Static, so every instance shares one map control.
        /// </summary>
        public static Map refBingMap = null;

        public BingMapsModel BingMap
        {
            get { return bingMap; }
            set
            {
                bingMap = value;
                OnPropertyChanged("BingMap");
            }
        }

        /// <summary>
        /// These three properties go through bingMap, so BingMap has to be assigned before any of
        /// them is read or set.
        /// </summary>
        public Location MapCenter
        {
            get { return bingMap.mapCenter; }
            set
            {
                bingMap.mapCenter = value;
                OnPropertyChanged("MapCenter");
            }
        }

        public double MapZoomLevel
        {
            get { return bingMap.mapZoomLevel; }
            set
            {
                bingMap.mapZoomLevel = value;
                OnPropertyChanged("MapZoomLevel");
            }
        }

        public double MapHeading
        {
            get { return bingMap.mapHeading; }
            set
            {
                bingMap.mapHeading = value;
                OnPropertyChanged("MapHeading");
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Subscribes to the shared KinectController. From here on, every property change it raises
        /// runs one gesture pass on this instance.
        /// </summary>
        public BingMapsViewModel()
        {
            this.kinectController = KinectController.GetInstance();
            this.kinectController.PropertyChanged += OnKinectControllerPropertyChanged;

            this.SensorChooser = kinectController.KinectSensorChooser;
            this.Sensor = kinectController.KinectSensor;

            // BingMap has to be created before the next three assignments, which write through it.
            BingMap = new BingMapsModel();
            MapCenter = new Location(32.8, 34.9833);
            MapZoomLevel = 12;
            MapHeading = 0;
            // From here SwitchInteractionMode is allowed to change modes.
            isMapExist = true;

            // Touch injection runs from a DispatcherTimer every 10 ms on the dispatcher thread,
            // independently of the Kinect events. It is only set up when the flag is true at
            // construction.
            if (activateMultitouchInjectionService)
            {
                touchInjectionService = new TouchInjectionService();
                DispatcherTimer dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(ItIsTimeForTouchInjection);
                dispatcherTimer.Interval = TimeSpan.FromMilliseconds(10);
                dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// One gesture pass. Previous cursor and joint values are captured before the new ones are
        /// written, and every gesture works from those old and new pairs. The order of the captures
        /// and assignments below must be kept.
        /// </summary>
        private void OnKinectControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Applied after a mode switch so each mode starts from the same view.
            if(resetBingMap)
            {
                MapCenter = new Location(32.8, 34.9833);
                MapZoomLevel = 12;
                MapHeading = 0;
                resetBingMap = false;
            }

            Skeleton newSkeleton = kinectController.PrimarySkeleton;
            // The local primarySkeletonJoints shadows the field of that name and holds the joints
            // of the new skeleton.
            JointCollection storedSkeletonJoints = this.primarySkeletonJoints;
            JointCollection primarySkeletonJoints = newSkeleton.Joints;

            // First pass: there are no previous values to compare with, so only the marker is
            // stored and nothing moves.
            if( storedSkeletonJoints == null )
            {
                this.primarySkeletonJoints = primarySkeletonJoints;
                return;
            }
       

            this.RightHandInteractionType = kinectController.RightHandInteractionType;
            this.LeftHandInteractionType = kinectController.LeftHandInteractionType;

            // Read through the getters, so these previous positions carry the half-radius offset
            // of the previous pass. The current points in the gesture block are read the same way.
            double leftHandPreviousX = this.LeftHandX;
            double leftHandPreviousY = this.LeftHandY;
            double rightHandPreviousX = this.RightHandX;
            double rightHandPreviousY = this.RightHandY;



            // Index 0 is the left hand and index 1 the right hand, in display coordinates.
            Point[] hands = kinectController.GetHandsPosition();
            this.LeftHandX = hands[0].X;
            this.LeftHandY = hands[0].Y;
            this.RightHandX = hands[1].X;
            this.RightHandY = hands[1].Y;


            /*Bind Values from Skeleton to Properties*/
            double leftHandJointXPrev = this.LeftHandJointX;
            // Previous skeleton coordinates; CircleXy, Pushing and Grab work from the differences
            // to these.
            double leftHandJointYPrev = this.LeftHandJointY;
            double leftHandJointZPrev = this.LeftHandJointZ;
            double rightHandJointXPrev = this.RightHandJointX;
            double rightHandJointYPrev = this.RightHandJointY;
            double rightHandJointZPrev = this.RightHandJointZ;

            double leftElbowJointXPrev = this.LeftElbowJointX;
            double leftElbowJointYPrev = this.LeftElbowJointY;
            double rightElbowJointXPrev = this.RightElbowJointX;
            double rightElbowJointYPrev = this.RightElbowJointY;

            this.LeftHandJointX = kinectController.LeftHandJoint.Position.X;
            this.LeftHandJointY = kinectController.LeftHandJoint.Position.Y;
            this.LeftHandJointZ = kinectController.LeftHandJoint.Position.Z; 
            this.RightHandJointX = kinectController.RightHandJoint.Position.X;
            this.RightHandJointY = kinectController.RightHandJoint.Position.Y;
            this.RightHandJointZ = kinectController.RightHandJoint.Position.Z;

            this.LeftElbowJointX = kinectController.LeftElbowJoint.Position.X;
            this.LeftElbowJointY = kinectController.LeftElbowJoint.Position.Y;
            this.RightElbowJointX = kinectController.RightElbowJoint.Position.X;
            this.RightElbowJointY = kinectController.RightElbowJoint.Position.Y;

            /*Inner properties*/
            this.IsLeftHandGrip = kinectController.IsLeftHandGrip;
            this.IsRightHandGrip = kinectController.IsRightHandGrip;

            Joint leftHandJoint = kinectController.LeftHandJoint;
            Joint rightHandJoint = kinectController.RightHandJoint;

            SkeletonPoint spHandLeft = primarySkeletonJoints[JointType.HandLeft].Position;
            SkeletonPoint spHandRight = primarySkeletonJoints[JointType.HandRight].Position;
            SkeletonPoint spShoulderLeft = primarySkeletonJoints[JointType.ShoulderLeft].Position;
            SkeletonPoint spShoulderRight = primarySkeletonJoints[JointType.ShoulderRight].Position;

            // Both hands are tested against the box spanned by the two shoulders, whichever hand
            // it is.
            HandInteractionState leftHandInteractionState = GetHandInteractionState(spHandLeft, spShoulderLeft, spShoulderRight, leftHandJoint);
            HandInteractionState rightHandInteractionState = GetHandInteractionState(spHandRight, spShoulderLeft, spShoulderRight, rightHandJoint);



            /*Interaction Volume of Body*/
            switch (currentFullBodyZoomInteraction)
            {
                case FullBodyZoomInteractionType.DistanceZoom:

                    // Moving closer by more than 0.01 zooms in by 0.1, and moving away by more
                    // than 0.01 zooms out by 0.1, once per pass. A stored 2.50 and a new 2.47 give
                    // 0.03, so the zoom goes up by 0.1. Changes within 0.01 either way leave the
                    // zoom alone.
                    if (this.distanceFromKinect - kinectController.DistanceFromKinect > 0.01)
                    {
                        this.MapZoomLevel += 0.1;
                    }
                    else if (this.distanceFromKinect - kinectController.DistanceFromKinect < -0.01)
                    {
                        this.MapZoomLevel -= 0.1;
                    }
                    if (this.MapZoomLevel < this.minZoomLevel)
                    {
                        this.MapZoomLevel = this.minZoomLevel;
                    }
                    if (this.MapZoomLevel > this.maxZoomLevel)
                    {
                        this.MapZoomLevel = this.maxZoomLevel;
                    }
                    // Stored every pass, so the next comparison is against this pass, not against
                    // where the user started.
                    this.distanceFromKinect = kinectController.DistanceFromKinect;
                    break;

                case FullBodyZoomInteractionType.None:

                    break;
                default:

                   break;
            }


            switch (currentFullBodyPanInteraction)
            {
                case FullBodyPanInteractionType.None:

                    break;
                default:
                   break;
            }


            // Reads the distance stored by DistanceZoom, so this check follows the user only while
            // that mode is active.
            if (this.distanceFromKinect <= minDistanceForTouchLess)
            {
                this.MessageForUser = "Now use multitouch display";
                this.MessageForUserColor = "Yellow";
                isKinectInteractionActivated = false;
            }
            else
            {
                this.MessageForUser = "Use your hands to control the Map";
                this.MessageForUserColor = "White";
                isKinectInteractionActivated = true;
            }

            // Shows the three active hand modes, which identify the current row of
            // SwitchInteractionMode.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Pan - ").Append(currentPanInteraction).Append("  Zoom - ").Append(currentZoomInteraction).Append("  Rotation - ").Append(currentRotationInteraction);
            this.DistanceMessage = stringBuilder.ToString();

            /*END - Interaction Volume of Body*/

            SkeletonPoint shoulderCenter = primarySkeletonJoints[JointType.ShoulderCenter].Position;
            SkeletonPoint shoulderLeft = primarySkeletonJoints[JointType.ShoulderLeft].Position;
            SkeletonPoint shoulderRight = primarySkeletonJoints[JointType.ShoulderRight].Position;
            SkeletonPoint handLeft = primarySkeletonJoints[JointType.HandLeft].Position;
            SkeletonPoint handRight = primarySkeletonJoints[JointType.HandRight].Position;
            SkeletonPoint head = primarySkeletonJoints[JointType.Head].Position;


            string shoulderCenterStr = JointToString(shoulderCenter);
            string shoulderLeftStr = JointToString(shoulderLeft);
            string shoulderRightStr = JointToString(shoulderRight);
            string handLeftStr = JointToString(handLeft);
            string handRightStr = JointToString(handRight);
            string headStr = JointToString(head);

            // Gestures run only while Kinect interaction is on and at least one hand joint is
            // fully tracked. The mode-cycle check after this block runs either way.
            if (isKinectInteractionActivated &&
                ((leftHandJoint.TrackingState == JointTrackingState.Tracked) || rightHandJoint.TrackingState == JointTrackingState.Tracked))
            {

                // Old and current points use the same offset cursor coordinates. Converting both
                // to map locations lets the pan and pivot code work in latitude and longitude.
                Point oldPointLeftHand = new Point(leftHandPreviousX, leftHandPreviousY);
                Point oldPointRightHand = new Point(rightHandPreviousX, rightHandPreviousY);

                Point currentPointLeftHand = new Point(LeftHandX, LeftHandY);
                Point currentPointRightHand = new Point(RightHandX, RightHandY);

                /* Location in bingMap*/
                Location locOldLeftHand = refBingMap.ViewportPointToLocation(oldPointLeftHand);
                Location locOldRightHand = refBingMap.ViewportPointToLocation(oldPointRightHand);
                Location locCurrentLeftHand = refBingMap.ViewportPointToLocation(currentPointLeftHand);
                Location locCurrentRightHand = refBingMap.ViewportPointToLocation(currentPointRightHand);

                double deltaZoomLevel = 0.0;

                switch (currentZoomInteraction)
                {
                    case HandZoomInteractionType.None:
                        // Turning zoom off also turns the controller cursor off; only
                        // MouseKeyboard pan turns it back on.
                        kinectController.activateCursor = false;
                        break;
                    case HandZoomInteractionType.Regular:

                        // Pinch zoom: with both hands gripped and active, the change in cursor
                        // distance divided by 200 is added to the zoom. Hands moving 100 further
                        // apart give +0.5, and 100 closer give -0.5.
                        double distance = kinectController.GetDistanceBetweenPoints(LeftHandX, LeftHandY, RightHandX, RightHandY);


                        if (IsLeftHandGrip && IsRightHandGrip)
                        {
                            if(kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                            {
                                deltaZoomLevel = distance - distanceBetweenTwoHands;
                                this.MapZoomLevel += (deltaZoomLevel / 200);

                                if (this.MapZoomLevel < minZoomLevel)
                                {
                                    this.MapZoomLevel = minZoomLevel;
                                }
                                if (this.MapZoomLevel > maxZoomLevel)
                                {
                                    this.MapZoomLevel = maxZoomLevel;
                                }
                                // Every branch records the current distance, so the next pass
                                // measures only movement from here.
                                distanceBetweenTwoHands = distance;
                            }
                            else
                            {
                                distanceBetweenTwoHands = distance;
                            }
                        }
                        else
                        {
                            distanceBetweenTwoHands = distance;
                        }

                        break;
                    // One hand holds the pivot and the other hand's vertical movement zooms. The
                    // pivot is the primary hand's previous point. The step is the other hand's
                    // screen Y change divided by 400, so moving 40 gives 0.1.
                    case HandZoomInteractionType.CircleXy:

                        if (IsLeftHandGrip && IsRightHandGrip)
                        {
                            if (kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                            {
                                double handYDelta;
                                Point pivotPoint;
                                double handJointXPrevious;
                                double elbowJointXPrevious;
                                Location pivotLocation;

                                if (kinectController.IsRightHandPrimaryForUser)
                                {
                                    handYDelta = this.LeftHandY - leftHandPreviousY;
                                    pivotPoint = new Point(rightHandPreviousX, rightHandPreviousY);

                                    handJointXPrevious = leftHandJointXPrev;
                                    elbowJointXPrevious = leftElbowJointXPrev;

                                    pivotLocation = locOldRightHand;
                                }
                                else
                                {
                                    handYDelta = this.RightHandY - rightHandPreviousY;
                                    pivotPoint = new Point(leftHandPreviousX, leftHandPreviousY);

                                    handJointXPrevious = rightHandJointXPrev;
                                    elbowJointXPrevious = rightElbowJointXPrev;

                                    pivotLocation = locOldLeftHand;
                                }


                                Location tmpMapCenterLoc = this.MapCenter;
                                this.MapCenter = pivotLocation;
                                // The sign depends on whether the moving hand had a greater
                                // skeleton X than its elbow on the previous pass. Moving down on
                                // one side of the elbow zooms one way and on the other side the
                                // opposite way, so a hand circling the elbow keeps zooming in one
                                // direction.
                                if (handJointXPrevious > elbowJointXPrevious)
                                {
                                    this.MapZoomLevel = this.MapZoomLevel + handYDelta / 400;
                                }
                                else
                                {
                                    this.MapZoomLevel = this.MapZoomLevel - handYDelta / 400;
                                }
                                this.MapCenter = tmpMapCenterLoc;

                                if (this.MapZoomLevel < minZoomLevel)
                                {
                                    this.MapZoomLevel = minZoomLevel;
                                }
                                else if (this.MapZoomLevel > maxZoomLevel)
                                {
                                    this.MapZoomLevel = maxZoomLevel;
                                }
                                else
                                {
                                    // After the zoom, the pivot's old screen point is converted
                                    // again and the center is shifted by the difference. This
                                    // keeps the map location under the primary hand under it. If
                                    // that point now maps 0.02 lower in latitude, the center moves
                                    // 0.02 higher. This relies on refBingMap already showing the
                                    // new zoom, and it is skipped on a pass where the zoom was
                                    // clamped.
                                    Location loc1 = refBingMap.ViewportPointToLocation(pivotPoint);
                                    double latitudeDelta = loc1.Latitude - pivotLocation.Latitude;
                                    double longitudeDelta = loc1.Longitude - pivotLocation.Longitude;

                                    tmpMapCenterLoc.Latitude = tmpMapCenterLoc.Latitude - latitudeDelta;
                                    tmpMapCenterLoc.Longitude = tmpMapCenterLoc.Longitude - longitudeDelta;

                                    this.MapCenter = tmpMapCenterLoc;
                                }
                            }
                        }
                        break;

                    // Same pivot scheme as CircleXy, without the elbow test. The other hand's Y
                    // change divided by 50 is added, so moving it 10 down zooms in by 0.2 and 10
                    // up zooms out by 0.2.
                    case HandZoomInteractionType.ZoomPanel:
                        if (IsLeftHandGrip && IsRightHandGrip)
                        {
                            if (kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                            {
                                double handDeltaY;
                                Point pivotPoint;
                                Location pivotLocation;

                                if (kinectController.IsRightHandPrimaryForUser)
                                {
                                    handDeltaY = this.LeftHandY - leftHandPreviousY;
                                    pivotPoint = new Point(rightHandPreviousX, rightHandPreviousY);
                                    pivotLocation = locOldRightHand;
                                }
                                else
                                {
                                    handDeltaY = this.RightHandY - rightHandPreviousY;
                                    pivotPoint = new Point(leftHandPreviousX, leftHandPreviousY);
                                    pivotLocation = locOldLeftHand;
                                }

                                Location tmpMapCenterLoc = this.MapCenter;
                                this.MapCenter = pivotLocation;

                                this.MapZoomLevel = this.MapZoomLevel + handDeltaY / 50;

                                this.MapCenter = tmpMapCenterLoc;

                                if (this.MapZoomLevel < minZoomLevel)
                                {
                                    this.MapZoomLevel = minZoomLevel;
                                }
                                else if (this.MapZoomLevel > maxZoomLevel)
                                {
                                    this.MapZoomLevel = maxZoomLevel;
                                }
                                else
                                {
                                    // Same pivot correction as in CircleXy.
                                    Location loc1 = refBingMap.ViewportPointToLocation(pivotPoint);
                                    double latitudeDelta = loc1.Latitude - pivotLocation.Latitude;
                                    double longitudeDelta = loc1.Longitude - pivotLocation.Longitude;
                                    tmpMapCenterLoc.Latitude = tmpMapCenterLoc.Latitude - latitudeDelta;
                                    tmpMapCenterLoc.Longitude = tmpMapCenterLoc.Longitude - longitudeDelta;

                                    this.MapCenter = tmpMapCenterLoc;
                                }
                            }
                        }
                        break;

                    // Entered when the primary hand is gripped. The primary hand's previous point
                    // is the pivot, and the depth change of the other hand drives the zoom.
                    case HandZoomInteractionType.Pushing:

                        if ((IsLeftHandGrip && kinectController.IsLeftHandPrimaryForUser) || (IsRightHandGrip && kinectController.IsRightHandPrimaryForUser))
                        {
                            if (kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                            {
                                double handZCurrent;
                                double handZPrevious;
                                Boolean otherHandGrip;
                                double pinX;
                                double pinY;
                                Location locationPoint;

                                if (kinectController.IsRightHandPrimaryForUser)
                                {
                                    handZCurrent = LeftHandJointZ;
                                    handZPrevious = leftHandJointZPrev;
                                    otherHandGrip = IsLeftHandGrip;
                                    pinX = rightHandPreviousX;
                                    pinY = rightHandPreviousY;
                                    locationPoint = locOldRightHand;
                                }
                                else
                                {
                                    handZCurrent = RightHandJointZ;
                                    handZPrevious = rightHandJointZPrev;
                                    otherHandGrip = IsRightHandGrip;
                                    pinX = leftHandPreviousX;
                                    pinY = leftHandPreviousY;
                                    locationPoint = locOldLeftHand;
                                }

                                double deltaZ = handZCurrent - handZPrevious;
                                Location tmpMapCenterLoc = this.MapCenter;
                                this.MapCenter = locationPoint;

                                // The zoom changes only when the other hand is gripped and moving
                                // away from the sensor, or open and moving toward it. The change
                                // is the Z difference times 10, so 0.05 gives half a level. The
                                // other combinations do nothing, so the hand can be brought back
                                // without undoing the zoom.
                                if ((otherHandGrip == true && deltaZ > 0.0)
                                    || (otherHandGrip == false && deltaZ < 0.0))
                                {
                                    this.MapZoomLevel = this.MapZoomLevel + deltaZ * 10;
                                }

                                this.MapCenter = tmpMapCenterLoc;

                                if (this.MapZoomLevel < minZoomLevel)
                                {
                                    this.MapZoomLevel = minZoomLevel;
                                }
                                else if (this.MapZoomLevel > maxZoomLevel)
                                {
                                    this.MapZoomLevel = maxZoomLevel;
                                }
                                else
                                {
                                    Location loc1 = refBingMap.ViewportPointToLocation(new Point(pinX, pinY));
                                    double latitudeDelta = loc1.Latitude - locationPoint.Latitude;
                                    double longitudeDelta = loc1.Longitude - locationPoint.Longitude;
                                    tmpMapCenterLoc.Latitude = tmpMapCenterLoc.Latitude - latitudeDelta;
                                    tmpMapCenterLoc.Longitude = tmpMapCenterLoc.Longitude - longitudeDelta;

                                    this.MapCenter = tmpMapCenterLoc;
                                }
                            }
                        }
                        break;
                    // Same as the Regular pinch, except that both hands must be InContact in the
                    // interaction volume instead of gripped.
                    case HandZoomInteractionType.InteractionVolume:

                        /* If user is carrying two objects - zoom */

                        double distanceFloat = kinectController.GetDistanceBetweenPoints(LeftHandX, LeftHandY, RightHandX, RightHandY);

                        if ((leftHandInteractionState == HandInteractionState.InContact) && (rightHandInteractionState == HandInteractionState.InContact))
                        {
                            if (kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                            {
                                deltaZoomLevel = distanceFloat - distanceBetweenTwoHands;
                                this.MapZoomLevel += (deltaZoomLevel / 200);

                                if (this.MapZoomLevel < minZoomLevel)
                                {
                                    this.MapZoomLevel = minZoomLevel;
                                }
                                if (this.MapZoomLevel > maxZoomLevel)
                                {
                                    this.MapZoomLevel = maxZoomLevel;
                                }
                                distanceBetweenTwoHands = distanceFloat;
                            }
                            else
                            {
                                distanceBetweenTwoHands = distanceFloat;
                            }
                        }
                        else
                        {
                            distanceBetweenTwoHands = distanceFloat;
                        }
                        break;


                    // Each gripped, active hand adds 25 times its depth change, so pulling a
                    // gripped hand back by 0.02 zooms in by 0.5. With both hands gripped the two
                    // changes add up, and the clamp is applied after each.
                    case HandZoomInteractionType.Grab:

                        if (this.IsLeftHandGrip && kinectController.IsLeftHandActive)
                        {
                            double deltaZLeft = this.LeftHandJointZ - leftHandJointZPrev;
                            deltaZLeft *= 25;

                            this.MapZoomLevel += deltaZLeft;

                            if (this.MapZoomLevel < minZoomLevel)
                            {
                                this.MapZoomLevel = minZoomLevel;
                            }
                            if (this.MapZoomLevel > maxZoomLevel)
                            {
                                this.MapZoomLevel = maxZoomLevel;
                            }
                        }
                        if (this.IsRightHandGrip && kinectController.IsRightHandActive)
                        {
                            double deltaZRight = this.RightHandJointZ - rightHandJointZPrev;
                            deltaZRight *= 25;
                            this.MapZoomLevel += deltaZRight;

                            if (this.MapZoomLevel < minZoomLevel)
                            {
                                this.MapZoomLevel = minZoomLevel;
                            }
                            if (this.MapZoomLevel > maxZoomLevel)
                            {
                                this.MapZoomLevel = maxZoomLevel;
                            }
                        }
                        break;
                    case HandZoomInteractionType.MouseKeyboard:

                        break;

                    default:
                        break;
                };

                switch (currentRotationInteraction)
                {
                    // Screen Y grows downward. A rising left hand and a falling right hand both
                    // raise the heading by a fifth of their Y change, so left up 10 and right down
                    // 10 give +4. The heading is not wrapped into 0 to 360.
                    case HandRotationInteractionType.Regular:
                        /* If user is carrying two objects - rotation if he moves differnet hands differently (rotation) */

                        if (IsLeftHandGrip && IsRightHandGrip)
                        {
                            if (kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                            {
                                if (kinectController.IsRightHandPrimaryForUser || kinectController.IsLeftHandPrimaryForUser)
                                {
                                    double handY = this.LeftHandY;
                                    double lastHandY = leftHandPreviousY;
                                    double deltaHandY = handY - lastHandY;
                                    this.MapHeading = this.MapHeading - (deltaHandY / 5);

                                    handY = this.RightHandY;
                                    lastHandY = rightHandPreviousY;
                                    deltaHandY = handY - lastHandY;
                                    this.MapHeading = this.MapHeading + (deltaHandY / 5);
                                }
                            }
                        }
                        break;
                    // Same rotation as Regular, gated on both hands being InContact instead of
                    // gripped.
                    case HandRotationInteractionType.InteractionVolume:
                        if ((leftHandInteractionState == HandInteractionState.InContact) && (rightHandInteractionState == HandInteractionState.InContact))
                        {
                            if (kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                            {
                                if (kinectController.IsRightHandPrimaryForUser || kinectController.IsLeftHandPrimaryForUser)
                                {
                                    double handY = this.LeftHandY;
                                    double lastHandY = leftHandPreviousY;
                                    double deltaHandY = handY - lastHandY;
                                    this.MapHeading = this.MapHeading - (deltaHandY / 5);

                                    handY = this.RightHandY;
                                    lastHandY = rightHandPreviousY;
                                    deltaHandY = handY - lastHandY;
                                    this.MapHeading = this.MapHeading + (deltaHandY / 5);
                                }
                            }
                        }
                        break;

                    case HandRotationInteractionType.None:

                        break;

                    default:
                        break;
                };

                switch (currentPanInteraction)
                {
                    // Drag pan: the center moves by the primary hand's old location minus its
                    // current location, so the spot under the hand follows it. A single gripped
                    // primary hand pans. In ZoomPanel, CircleXy and Pushing the primary hand pans
                    // even while the other hand is gripped, as those zoom modes use both hands at
                    // once.
                    case HandPanInteractionType.Regular:

                        if (refBingMap != null)
                        {
                            if (
                                 ((IsRightHandGrip && !IsLeftHandGrip) && kinectController.IsRightHandPrimaryForUser)

                                 ||

                                 ((IsRightHandGrip) && kinectController.IsRightHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.ZoomPanel)

                                 ||

                                 ((IsRightHandGrip) && kinectController.IsRightHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.CircleXy)

                                 ||

                                 ((IsRightHandGrip) && kinectController.IsRightHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.Pushing)
                                  )
                            {
                                double panLat = this.MapCenter.Latitude;
                                double panLon = this.MapCenter.Longitude;

                                panLat += (locOldRightHand.Latitude - locCurrentRightHand.Latitude);
                                panLon += (locOldRightHand.Longitude - locCurrentRightHand.Longitude);
                                this.MapCenter = new Location(panLat, panLon);
                            }

                            if (
                                  ((IsLeftHandGrip && !IsRightHandGrip) && kinectController.IsLeftHandPrimaryForUser)

                                  ||

                                  ((IsLeftHandGrip) && kinectController.IsLeftHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.ZoomPanel)

                                  ||

                                  ((IsLeftHandGrip) && kinectController.IsLeftHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.CircleXy)

                                  ||

                                  ((IsLeftHandGrip) && kinectController.IsLeftHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.Pushing)
                                  )
                            {
                                double panLat = this.MapCenter.Latitude;
                                double panLon = this.MapCenter.Longitude;
                                panLat = panLat + locOldLeftHand.Latitude - locCurrentLeftHand.Latitude;
                                panLon = panLon + locOldLeftHand.Longitude - locCurrentLeftHand.Longitude;
                                this.MapCenter = new Location(panLat, panLon);
                            }
                        }
                        break;

                    case HandPanInteractionType.Following:
                        // Step for Following pan: a fixed amount divided by zoom to the power
                        // sqrt(zoom) - 0.5, so it shrinks quickly as zoom grows. At zoom 12 the
                        // exponent is about 2.96 and the right-hand step is 0.5 / 1580, about
                        // 0.0003 degrees per pass. The left hand uses 1 and so moves twice as
                        // fast.
                        double powBase = Math.Sqrt(MapZoomLevel) - 0.5;

                        if (
                            ((IsRightHandGrip && !IsLeftHandGrip) && kinectController.IsRightHandPrimaryForUser)

                            ||

                            ((IsRightHandGrip) && kinectController.IsRightHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.ZoomPanel)

                            ||

                            ((IsRightHandGrip) && kinectController.IsRightHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.CircleXy)

                            ||

                            ((IsRightHandGrip) && kinectController.IsRightHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.Pushing)
                            )
                        {
                            double panLat = this.MapCenter.Latitude;
                            double panLon = this.MapCenter.Longitude;

                            // Rate-based pan: while gripped, a hand in the right or left half of
                            // the display moves the center one step east or west every pass. The
                            // lower or upper half moves it south or north.
                            if (this.RightHandX <= kinectController.DisplayAreaWidth && this.RightHandX > kinectController.DisplayAreaWidth / 2) //if right hand moves right
                            {
                                panLon += 0.5 / Math.Pow(MapZoomLevel, powBase);
                            }

                            else if (this.RightHandX < kinectController.DisplayAreaWidth / 2 && this.RightHandX >= 0) // if right hand moves left
                            {
                                panLon -= 0.5 / Math.Pow(MapZoomLevel, powBase);
                            }
                            else
                            {
                                // A hand outside the display area, or exactly on a center line,
                                // leaves the whole switch, so neither axis moves this pass.
                                break;
                            }

                            if (this.RightHandY <= kinectController.DisplayAreaHeight && this.RightHandY > kinectController.DisplayAreaHeight / 2) //if right hand moves down
                            {
                                panLat -= 0.5 / Math.Pow(MapZoomLevel, powBase);
                            }

                            else if (this.RightHandY < kinectController.DisplayAreaHeight / 2 && this.RightHandY >= 0) //if right hand moves up
                            {
                                panLat += 0.5 / Math.Pow(MapZoomLevel, powBase);
                            }
                            else
                            {
                                break;
                            }

                            this.MapCenter = new Location(panLat, panLon);

                        }

                        if (
                             ((IsLeftHandGrip && !IsRightHandGrip) && kinectController.IsLeftHandPrimaryForUser)

                             ||

                             ((IsLeftHandGrip) && kinectController.IsLeftHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.ZoomPanel)

                             ||

                             ((IsLeftHandGrip) && kinectController.IsLeftHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.CircleXy)

                             ||

                             ((IsLeftHandGrip) && kinectController.IsLeftHandPrimaryForUser && currentZoomInteraction == HandZoomInteractionType.Pushing)
                            )
                        {
                            double panLat = this.MapCenter.Latitude;
                            double panLon = this.MapCenter.Longitude;
                            if (this.LeftHandX <= kinectController.DisplayAreaWidth && this.LeftHandX > kinectController.DisplayAreaWidth / 2) //if left hand moves right
                            {
                                panLon += 1 / Math.Pow(MapZoomLevel, powBase);
                            }

                            else if (this.LeftHandX < kinectController.DisplayAreaWidth / 2 && this.LeftHandX >= 0)  // if left hand moves left
                            {
                                panLon -= 1 / Math.Pow(MapZoomLevel, powBase);
                            }
                            else
                            {
                                break;
                            }

                            if (this.LeftHandY <= kinectController.DisplayAreaHeight && this.LeftHandY > kinectController.DisplayAreaHeight / 2) //if left hand moves down
                            { 
                                panLat -= 1 / Math.Pow(MapZoomLevel, powBase);
                            }

                            else if (this.LeftHandY < kinectController.DisplayAreaHeight / 2 && this.LeftHandY >= 0) //if left hand moves up
                            {
                                panLat += 1 / Math.Pow(MapZoomLevel, powBase);
                            }
                            else
                            {
                                break;
                            }

                            this.MapCenter = new Location(panLat, panLon);
                        }
                        break;

                    // Drag pan as in Regular, but gated on the primary hand being InContact rather
                    // than gripped.
                    case HandPanInteractionType.InteractionVolume:
                        if (refBingMap != null)
                        {
                            if ((rightHandInteractionState == HandInteractionState.InContact) && kinectController.IsRightHandPrimaryForUser)
                            {
                                double panLat = this.MapCenter.Latitude;
                                double panLon = this.MapCenter.Longitude;
                                panLat += (locOldRightHand.Latitude - locCurrentRightHand.Latitude);
                                panLon += (locOldRightHand.Longitude - locCurrentRightHand.Longitude);
                                this.MapCenter = new Location(panLat, panLon);
                            }

                            if ((leftHandInteractionState == HandInteractionState.InContact) && kinectController.IsLeftHandPrimaryForUser)
                            {
                                double panLat = this.MapCenter.Latitude;
                                double panLon = this.MapCenter.Longitude;
                                panLat = panLat + locOldLeftHand.Latitude - locCurrentLeftHand.Latitude;
                                panLon = panLon + locOldLeftHand.Longitude - locCurrentLeftHand.Longitude;
                                this.MapCenter = new Location(panLat, panLon);
                            }
                        }
                        break;

                    case HandPanInteractionType.MouseKeyboard:
                        // Runs after the zoom switch, so it overrides the cursor switch-off of the
                        // None zoom mode in the same pass.
                        kinectController.activateCursor = true;
                        break;

                    case HandPanInteractionType.None:

                        break;


                    default:
                        break;
                };




                /* Change Radius for circle - show who is primary wser */
                
                int handRadius = 350;

                // The cursor shrinks as the hand moves in front of its shoulder: 350 minus 500 per
                // unit of depth. A hand 0.4 in front gives 150, and 0.7 in front gives 0. The new
                // radius also shifts the hand getters on their next read.
                this.RightEllipseRadius = handRadius - ((int)((spShoulderRight.Z - spHandRight.Z) * 500));
                this.LeftEllipseRadius = handRadius - ((int)((spShoulderLeft.Z - spHandLeft.Z) * 500));


                // Grip takes precedence, so a gripped hand shows red even when it is primary.
                if (IsLeftHandGrip)
                {
                    this.ColorLeft = "Red";
                }
                else if (kinectController.IsLeftHandPrimaryForUser)
                {
                    this.ColorLeft = "Blue";
                }
                else
                {
                    this.ColorLeft = "White";
                }

                if (IsRightHandGrip)
                {
                    this.ColorRight = "Red";
                }
                else if (kinectController.IsRightHandPrimaryForUser)
                {
                    this.ColorRight = "Blue";
                }
                else
                {
                    this.ColorRight = "White";
                }

                // In these modes only the primary hand's cursor is outlined.
                if (currentZoomInteraction == HandZoomInteractionType.Pushing || currentPanInteraction == HandPanInteractionType.MouseKeyboard || currentZoomInteraction == HandZoomInteractionType.MouseKeyboard || currentRotationInteraction == HandRotationInteractionType.MouseKeyboard)
                {

                    if (kinectController.IsLeftHandPrimaryForUser)
                    {
                        this.ColorRight = "Transparent";
                    }

                    if (kinectController.IsRightHandPrimaryForUser)
                    {
                        this.ColorLeft = "Transparent";
                    }
                }
                else if (currentPanInteraction == HandPanInteractionType.InteractionVolume ||
                    currentZoomInteraction == HandZoomInteractionType.InteractionVolume ||
                    currentRotationInteraction == HandRotationInteractionType.InteractionVolume ||
                    currentZoomInteraction == HandZoomInteractionType.Grab)
                {
                    // The fill shows the hand's interaction-volume zone; None keeps the previous
                    // fill.
                    switch (rightHandInteractionState)
                    {
                        case HandInteractionState.None:
                            break;
                        case HandInteractionState.Hover:
                            this.EllipseFillColorRight = "Transparent";
                            break;
                        case HandInteractionState.AlmostInContact:
                            this.EllipseFillColorRight = "Yellow";
                            break;
                        case HandInteractionState.InContact:
                            this.EllipseFillColorRight = "Lime";
                            break;
                        default:
                            break;
                    };



                    switch (leftHandInteractionState)
                    {
                        case HandInteractionState.None:
                            break;
                        case HandInteractionState.Hover:
                            this.EllipseFillColorLeft = "Transparent";
                            break;
                        case HandInteractionState.AlmostInContact:
                            this.EllipseFillColorLeft = "Yellow";
                            break;
                        case HandInteractionState.InContact:
                            this.EllipseFillColorLeft = "Lime";
                            break;
                        default:
                            break;
                    };
                }
                else
                {
                    this.EllipseFillColorRight = "Transparent";
                    this.EllipseFillColorLeft = "Transparent";
                }
            }
            // Skeleton Y grows upward, so this tests for the right hand more than 0.15 above the
            // head. The counter is not reset when the hand drops, so raised passes add up, and
            // every 1001st one advances the mode.
            if (handRight.Y - head.Y > 0.15f)
            {

                if (++counter > 1000)
                {
                    counter = 0;
                    SwitchInteractionMode();
                }
            }
        }


        /*Update mode after Kinect event (Play mode)*/
        public static void SwitchInteractionMode()
        {


            // Does nothing until a view model has been constructed.
            if (isMapExist == false)
            {
                return;
            }

            // Makes the next controller event restore the default view for the new mode.
            resetBingMap = true;

            // Steps to the next row and wraps after 10, so 10 becomes 0.
            interactionState = (interactionState + 1) % 11;
            switch (interactionState)
            {

                case 0:
                    currentPanInteraction = HandPanInteractionType.Regular;
                    currentZoomInteraction = HandZoomInteractionType.Regular;
                    currentRotationInteraction = HandRotationInteractionType.None;
                    break;

                case 1:
                    currentPanInteraction = HandPanInteractionType.Following;
                    currentZoomInteraction = HandZoomInteractionType.Regular;
                    currentRotationInteraction = HandRotationInteractionType.None;
                    break;

                case 2:
                    currentPanInteraction = HandPanInteractionType.Regular;
                    currentZoomInteraction = HandZoomInteractionType.Regular;
                    currentRotationInteraction = HandRotationInteractionType.Regular;
                    break;

                case 3:
                    currentPanInteraction = HandPanInteractionType.Following;
                    currentZoomInteraction = HandZoomInteractionType.Regular;
                    currentRotationInteraction = HandRotationInteractionType.Regular;
                    break;

                case 4:
                    currentPanInteraction = HandPanInteractionType.Regular;
                    currentZoomInteraction = HandZoomInteractionType.ZoomPanel;
                    currentRotationInteraction = HandRotationInteractionType.None;
                    break;

                case 5:
                    currentPanInteraction = HandPanInteractionType.Regular;
                    currentZoomInteraction = HandZoomInteractionType.Pushing;
                    currentRotationInteraction = HandRotationInteractionType.None;
                    break;

                case 6:
                    currentPanInteraction = HandPanInteractionType.Regular;
                    currentZoomInteraction = HandZoomInteractionType.CircleXy;
                    currentRotationInteraction = HandRotationInteractionType.None;
                    break;

                case 7:
                    currentPanInteraction = HandPanInteractionType.InteractionVolume;
                    currentZoomInteraction = HandZoomInteractionType.InteractionVolume;
                    currentRotationInteraction = HandRotationInteractionType.None;
                    break;

                case 8:
                    currentPanInteraction = HandPanInteractionType.InteractionVolume;
                    currentZoomInteraction = HandZoomInteractionType.InteractionVolume;
                    currentRotationInteraction = HandRotationInteractionType.InteractionVolume;
                    break;

                case 9:
                    currentPanInteraction = HandPanInteractionType.InteractionVolume;
                    currentZoomInteraction = HandZoomInteractionType.Grab;
                    currentRotationInteraction = HandRotationInteractionType.InteractionVolume;
                    break;
                case 10:
                    currentPanInteraction = HandPanInteractionType.Regular;
                    currentZoomInteraction = HandZoomInteractionType.Grab;
                    currentRotationInteraction = HandRotationInteractionType.Regular;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns each hand into a touch pointer, id 0 for the left hand and id 1 for the right.
        /// Both are injected together at the end.
        /// </summary>
        private void ItIsTimeForTouchInjection(object sender, EventArgs e)
        {
            Boolean leftHandActive = false;

            PointerFlags flagsLeft = PointerFlags.DOWN | PointerFlags.INRANGE | PointerFlags.INCONTACT;

            // A Grip event gives DOWN and GripRelease gives UP. On later ticks without a new
            // event, a hand still gripped sends UPDATE so the touch follows it, and an open hand
            // sends UP. A Grip event for a hand no longer reported as gripped also ends up as UP.
            switch (this.LeftHandInteractionType)
            {
                case InteractionHandEventType.Grip:
                    flagsLeft = PointerFlags.DOWN | PointerFlags.INRANGE | PointerFlags.INCONTACT;
                    leftHandActive = true;
                    break;
                case InteractionHandEventType.GripRelease:
                    flagsLeft = PointerFlags.UP;
                    leftHandActive = false;
                    break;
                default:
                    break;
            }

            if (this.IsLeftHandGrip && leftHandActive == false)
            {
                flagsLeft = PointerFlags.UPDATE | PointerFlags.INRANGE | PointerFlags.INCONTACT; //Update position when grip _ over an object that can be moved and it gives cotinuous coordinates to object
            }
            else if ( !this.IsLeftHandGrip)
            {
                flagsLeft = PointerFlags.UP; //It gives move to the touch
            }


      

            // Uses the backing fields, so the touch point is the hand position without the
            // half-radius cursor offset.
            this.touchInjectionService.UpdatePointerTouchInfos((int)this.leftHandX, (int)this.leftHandY, 0, 0,
               flagsLeft
               );


            bool rightHandActive = false;

            PointerFlags flagsRight = PointerFlags.DOWN;
            switch (this.RightHandInteractionType)
            {
                case InteractionHandEventType.Grip:
                    flagsRight = PointerFlags.DOWN | PointerFlags.INRANGE | PointerFlags.INCONTACT;
                    rightHandActive = true;
                    break;
                case InteractionHandEventType.GripRelease:
                    flagsRight = PointerFlags.UP;
                    rightHandActive = false;
                    break;
                default:
                    break;
            }

            if (this.IsRightHandGrip && rightHandActive == false)
            {
                flagsRight = PointerFlags.UPDATE | PointerFlags.INRANGE | PointerFlags.INCONTACT; //Update position when grip _ over an object that can be moved and it gives cotinuous coordinates to object
                
            }
            else if (!this.IsRightHandGrip)
            {
                flagsRight = PointerFlags.UP; //It gives move to the touch
            }

            this.touchInjectionService.UpdatePointerTouchInfos((int)this.rightHandX, (int)this.rightHandY, 1, 0,
               flagsRight 
               );

            this.touchInjectionService.InjectPointerTouchInfos();
        }

        /* Processing Funcitons */
        private static String JointToString(SkeletonPoint jointPoint)
        {
            String result = "X " + jointPoint.X.ToString("N2") + " " +
                "Y " + jointPoint.Y.ToString("N2") + " " +
                "Z " + jointPoint.Z.ToString("N2");

            return result;
        }

        /// <summary>
        /// True when the hand lies within a box that extends 0.2 beyond the two joints in X. In Y
        /// it runs from 0.2 below the left joint to 0.2 above the right one. With joints at X -0.2
        /// and 0.2, hand X must lie between -0.4 and 0.4.
        /// </summary>
        private static Boolean JointIsInside(SkeletonPoint hand, SkeletonPoint leftJoint, SkeletonPoint rightJoint)
        {
            return (((hand.X - leftJoint.X) > -0.20f) &&
                    ((hand.X - rightJoint.X) < 0.20f) &&
                    (hand.Y > leftJoint.Y - 0.20f) &&
                    (hand.Y < rightJoint.Y + 0.20f));
        }


        /// <summary>
        /// Classifies a hand by how far it is in front of the nearer shoulder. With that shoulder
        /// at Z 2.0, 1.75 to 2.0 is Hover, 1.65 up to 1.75 is AlmostInContact, and below 1.65 is
        /// InContact. A hand outside the shoulder box, not fully tracked, behind the shoulder, or
        /// with Z of 0 or less is None.
        /// </summary>
        private static HandInteractionState GetHandInteractionState(SkeletonPoint hand, 
            SkeletonPoint leftJoint, 
            SkeletonPoint rightJoint, Joint joint)
        {
            // The smaller Z is the shoulder nearer the sensor, so a turned body is measured from
            // its front shoulder.
            SkeletonPoint shoulder = (leftJoint.Z < rightJoint.Z) ? leftJoint : rightJoint;


            HandInteractionState state = HandInteractionState.None;

            if (
                (!JointIsInside(hand, leftJoint, rightJoint)) ||
                (joint.TrackingState != JointTrackingState.Tracked) 
                )
            {
                return state;
            }
            if ((hand.Z >= shoulder.Z - 0.25f) && (hand.Z <= shoulder.Z))
            {
                state = HandInteractionState.Hover;
            }

            if ((hand.Z >= shoulder.Z - 0.35f) && (hand.Z < shoulder.Z - 0.25f))
            {
                state = HandInteractionState.AlmostInContact;
            }

            if ((hand.Z > 0f) && (hand.Z < shoulder.Z - 0.35f))
            {
                state = HandInteractionState.InContact;
            }

            return state;
        }
    }

}
