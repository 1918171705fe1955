using System;
using System.Windows;
using System.ComponentModel;
using Microsoft.Maps.MapControl.WPF;
using Microsoft.Kinect;
using Microsoft.Kinect.Toolkit;
using Microsoft.Samples.Kinect.WpfViewers;
using NuiKinect.Models;
using System.Text;

namespace NuiKinect.ViewModels
{
    /// <summary>
    /// Moves, zooms and rotates the map from hand tracking; all the work runs each time the Kinect
    /// controller raises PropertyChanged.
    /// </summary>
    public class BingMapsViewModel : ViewModelBase
    {
        KinectController kinectController;

        /// <summary>
        /// Screen distance between the hands on the previous frame; two-hand zoom uses the change
        /// in this distance.
        /// </summary>
        double distanceBetweenTwoHands;

        /// <summary>
        /// Starts at 3, so the first frame compares against 3: a user first seen at 2.5 gets one
        /// zoom step of +0.1.
        /// </summary>
        double lastDistanceFromKinect = 3;
        /// <summary>
        /// At or below this distance the gestures are switched off and the user is sent to the
        /// touch display.
        /// </summary>
        readonly double minDistanceForTouchLess = 1;
        /// <summary>
        /// Every zoom path clamps MapZoomLevel to the range minZoomLevel..maxZoomLevel, that is
        /// 2..21.
        /// </summary>
        readonly double maxZoomLevel = 21;
        readonly double minZoomLevel = 2;

        //indicate if kinect interaction is activated 
        bool activateKinectInteraction = true;
        //indicate if zoom will be performed by the distance from the kinect 
        bool activateZoomByDistance = true;

        public enum PanInteractionType { NONE, DEFAULT, SCROLLING };
        public enum RotationInteractionType { NONE, DEFAULT };
        public enum ZoomInteractionType { NONE, DEFAULT, CIRCLE, NAVIGATION_PANEL, PUSHING };

        /// <summary>
        /// Static, so every instance shares the mode set by SwitchInteractionMode; the starting
        /// values match interactionState 0.
        /// </summary>
        private static PanInteractionType currentPanInteraction = PanInteractionType.DEFAULT;
        private static ZoomInteractionType currentZoomInteraction = ZoomInteractionType.DEFAULT;
        private static RotationInteractionType currentRotationInteraction = RotationInteractionType.NONE;

        /// <summary>
        /// Lets SwitchInteractionMode do nothing until a view model has been constructed.
        /// </summary>
        private static bool MapExists = false;

        /// <summary>
        /// Index of the current mode combination; the mapping is in SwitchInteractionMode.
        /// </summary>
        private static int interactionState = 0;
        /// <summary>
        /// True on start and after every mode switch; the next Kinect frame then restores the
        /// starting center, zoom and heading.
        /// </summary>
        private static bool resetBingMap = true;

        int ellipseRadius = 140;
        public int EllipseRadius
        {
            get { return ellipseRadius; }
            set
            {
                ellipseRadius = value;
                OnPropertyChanged("EllipseRadius");
            }
        }

        string colorLeft;
        public string ColorLeft
        {
            get { return colorLeft; }
            set
            {
                colorLeft = value;
                OnPropertyChanged("ColorLeft");
            }
        }

        string colorRight;
        public string ColorRight
        {
            get { return colorRight; }
            set
            {
                colorRight = value;
                OnPropertyChanged("ColorRight");
            }
        }

        double leftHandX;
        public double LeftHandX
        {
            // Returns the stored value minus EllipseRadius / 2 in integer division, so 70 for a
            // radius of 140; the hand Y and right-hand getters do the same.
            get { return leftHandX - (EllipseRadius / 2); }
            set
            {
                leftHandX = value;
                OnPropertyChanged("LeftHandX");
            }
        }

        double leftHandY;
        public double LeftHandY
        {
            get { return leftHandY - (EllipseRadius / 2); }
            set
            {
                leftHandY = value;
                OnPropertyChanged("LeftHandY");
            }
        }

        bool isLeftHandGrip;
        public bool IsLeftHandGrip
        {
            get { return isLeftHandGrip; }
            set
            {
                isLeftHandGrip = value;
                OnPropertyChanged("IsLeftHandGrip");
            }
        }

        double rightHandX;

        public double RightHandX
        {
            get { return rightHandX - (EllipseRadius / 2); }
            set
            {
                rightHandX = value;
                OnPropertyChanged("RightHandX");
            }
        }

        double rightHandY;
        public double RightHandY
        {
            get { return rightHandY - (EllipseRadius / 2); }
            set
            {
                rightHandY = value;
                OnPropertyChanged("RightHandY");
            }
        }

        bool isRightHandGrip;
        public bool IsRightHandGrip
        {
            get { return isRightHandGrip; }
            set
            {
                isRightHandGrip = value;
                OnPropertyChanged("IsRightHandGrip");
            }
        }

        KinectSensorChooser sensorChooser;
        public KinectSensorChooser SensorChooser
        {
            get { return sensorChooser; }
            set
            {
                sensorChooser = value;
                OnPropertyChanged("SensorChooser");
            }
        }

        KinectSensor sensor;
        public KinectSensor Sensor
        {
            get { return sensor; }
            set
            {
                sensor = value;
                OnPropertyChanged("Sensor");
            }
        }

        KinectSensorManager sensorManager;
        public KinectSensorManager SensorManager
        {
            get { return sensorManager; }
            set
            {
                sensorManager = value;
                OnPropertyChanged("SensorManager");
            }
        }

        double leftElbowJointX = 0;
        public double LeftElbowJointX
        {
            get { return leftElbowJointX; }
            set
            {
                leftElbowJointX = value;
                OnPropertyChanged("LeftElbowJointX");
            }
        }

        double leftElbowJointY = 0;
        public double LeftElbowJointY
        {
            get { return leftElbowJointY; }
            set
            {
                leftElbowJointY = value;
                OnPropertyChanged("LeftElbowJointY");
            }
        }

        double rightElbowJointX = 0;
        public double RightElbowJointX
        {
            get { return rightElbowJointX; }
            set
            {
                rightElbowJointX = value;
                OnPropertyChanged("RightElbowJointX");
            }
        }

        double rightElbowJointY = 0;
        public double RightElbowJointY
        {
            get { return rightElbowJointY; }
            set
            {
                rightElbowJointY = value;
                OnPropertyChanged("RightElbowJointY");
            }
        }

        double leftHandJointX = 0;
        public double LeftHandJointX
        {
            get { return leftHandJointX; }
            set
            {
                leftHandJointX = value;
                OnPropertyChanged("LeftHandJointX");
            }
        }

        double leftHandJointY = 0;
        public double LeftHandJointY
        {
            get { return leftHandJointY; }
            set
            {
                leftHandJointY = value;
                OnPropertyChanged("LeftHandJointY");
            }
        }

        double leftHandJointZ = 0;
        public double LeftHandJointZ
        {
            get { return leftHandJointZ; }
            set
            {
                leftHandJointZ = value;
                OnPropertyChanged("LeftHandJointZ");
            }
        }

        double rightHandJointX = 0;
        public double RightHandJointX
        {
            get { return rightHandJointX; }
            set
            {
                rightHandJointX = value;
                OnPropertyChanged("RightHandJointX");
            }
        }

        double rightHandJointY = 0;
        public double RightHandJointY
        {
            get { return rightHandJointY; }
            set
            {
                rightHandJointY = value;
                OnPropertyChanged("RightHandJointY");
            }
        }

        double rightHandJointZ = 0;
        public double RightHandJointZ
        {
            get { return rightHandJointZ; }
            set
            {
                rightHandJointZ = value;
                OnPropertyChanged("RightHandJointZ");
            }
        }

        /// <summary>
        /// Static and shared by all instances; the Kinect handler converts hand screen points to
        /// map locations through it.
        /// </summary>
        public static Map refBingMap = null;

        /// <summary>
        /// Must be called before the first frame with a tracked hand, because the handler converts
        /// points through this map.
        /// </summary>
        public static void SetBingMapRef(ref Map map)
        {
            refBingMap = map;
        }

        BingMapsModel bingMap;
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
        /// Reads and writes bingMap's fields, so BingMap must be assigned before this is used; the
        /// same holds for MapZoomLevel and MapHeading.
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

        string distanceMessage;
        public string DistanceMessage
        {
            get { return distanceMessage; }
            set
            {
                distanceMessage = value;
                OnPropertyChanged("DistanceMessage");
            }
        }
        
        string messageForUser;
        public string MessageForUser
        {
            get { return messageForUser; }
            set
            {
                messageForUser = value;
                OnPropertyChanged("MessageForUser");
            }
        }

        string messageForUserColor;
        
        public string MessageForUserColor
        {
            get { return messageForUserColor; }
            set
            {
                messageForUserColor = value;
                OnPropertyChanged("MessageForUserColor");
            }
        }

        public BingMapsViewModel()
        {
            //Kinect initialization
            kinectController = KinectController.GetInstance();
            // Every PropertyChanged from the controller, whatever the property, runs the full
            // update in OnKinectControllerPropertyChanged.
            kinectController.PropertyChanged += new PropertyChangedEventHandler(OnKinectControllerPropertyChanged);
            SensorChooser = kinectController.KinectSensorChooser;
            Sensor = kinectController.KinectSensor;
            
            //Initiate Microsoft Kinect Sensor Manager.
            SensorManager = new KinectSensorManager();
            // Sensor must be set first, since its value is handed on here.
            SensorManager.KinectSensor = Sensor;

            //Initiate the Bing Map to Israel. 
            BingMap = new BingMapsModel();
            // BingMap is created on the line above because this setter writes into it.
            MapCenter = new Location(32.8, 34.9833);
            MapZoomLevel = 12;
            MapHeading = 0;
            // Only after this can SwitchInteractionMode change the mode.
            MapExists = true;
        }

        /// <summary>
        /// One update per controller change: distance zoom, user message, then zoom, rotation and
        /// pan from the hand movement since the last call.
        /// </summary>
        void OnKinectControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //When user stand in the kinect interaction field and then walk backward out of the field the map is return to the primary location.
            if (resetBingMap)
            {
                // The same start view as the constructor; keep both in step.
                MapCenter = new Location(32.8, 34.9833);
                MapZoomLevel = 12;
                MapHeading = 0;
                resetBingMap = false;
            }
            
            //save primary points
            double oldFirstHandXPoint = LeftHandX;
            double oldFirstHandYPoint = LeftHandY;
            double oldSecondHandXPoint = RightHandX;
            double oldSecondHandYPoint = RightHandY;

            //get new hands postion from the kinect  
            Point[] updatedHands = kinectController.GetHandsPosition();
            // The old screen points are read above before being overwritten here. Old and new both
            // pass through the getters' offset, so their differences are unaffected.
            LeftHandX = updatedHands[0].X;
            LeftHandY = updatedHands[0].Y;
            RightHandX = updatedHands[1].X;
            RightHandY = updatedHands[1].Y;

            //save primary points
            double oldFirstHandJointX = LeftHandJointX;
            // The joint properties are not updated until later in this method, so these still hold
            // the previous frame's values.
            double oldFirstHandJointY = LeftHandJointY;
            double oldFirstHandJointZ = LeftHandJointZ;
            double oldSecondHandJointX = RightHandJointX;
            double oldSecondHandJointY = RightHandJointY;
            double oldSecondHandJointZ = RightHandJointZ;
            double oldfirstElbowJointX = LeftElbowJointX;
            double oldfirstElbowJointY = LeftElbowJointY;
            double oldsecondElbowJointX = RightElbowJointX;
            double oldsecondElbowJointY = RightElbowJointY;

            // Runs before the tracking check, so walking toward or away from the sensor zooms even
            // when no hand is tracked.
            if (activateZoomByDistance)
            {
                //zoom In or Out by the distance between kinect and user
                if ((lastDistanceFromKinect - kinectController.DistanceFromKinect) > (0.01))
                    MapZoomLevel += 0.1;
                else if ((lastDistanceFromKinect - kinectController.DistanceFromKinect) < (-0.01))
                    MapZoomLevel -= 0.1;

                // Moving from 2.50 to 2.48 gives a difference of 0.02, which is above 0.01, so
                // zoom rises by 0.1. Changes of 0.01 or less do nothing.
                if (MapZoomLevel < minZoomLevel)
                    MapZoomLevel = minZoomLevel;

                if (MapZoomLevel > maxZoomLevel)
                    MapZoomLevel = maxZoomLevel;

                // Updated every frame, so the 0.01 threshold applies per frame: slower drift never
                // zooms.
                lastDistanceFromKinect = kinectController.DistanceFromKinect;
            }

            //get distance messages for user
            StringBuilder stringBuilder = new StringBuilder();
            // Shows the active pan, zoom and rotation modes, not a distance.
            stringBuilder.Append("Pan - " + currentPanInteraction + "  Zoom - " + currentZoomInteraction + "  Rotation - " + currentRotationInteraction);
            DistanceMessage = stringBuilder.ToString();
            // Uses the distance stored above, which only updates while activateZoomByDistance is
            // true.
            if (lastDistanceFromKinect <= minDistanceForTouchLess)
            {
                MessageForUser = "Now use multitouch display";
                MessageForUserColor = "Yellow";
                // Stops the gesture block below for this frame. Joint, grip and hand properties
                // are still updated.
                activateKinectInteraction = false;
            }
            else
            {
                MessageForUser = "Use your hands to control the Map";
                MessageForUserColor = "White";
                activateKinectInteraction = true;
            }

            //get new points data
            LeftHandJointX = kinectController.LeftHandJoint.Position.X;
            // These writes are what the old-joint copies above are compared against on the next
            // frame.
            LeftHandJointY = kinectController.LeftHandJoint.Position.Y;
            LeftHandJointZ = kinectController.LeftHandJoint.Position.Z;
            RightHandJointX = kinectController.RightHandJoint.Position.X;
            RightHandJointY = kinectController.RightHandJoint.Position.Y;
            RightHandJointZ = kinectController.RightHandJoint.Position.Z;

            LeftElbowJointX = kinectController.LeftElbowJoint.Position.X;
            LeftElbowJointY = kinectController.LeftElbowJoint.Position.Y;
            RightElbowJointX = kinectController.RightElbowJoint.Position.X;
            RightElbowJointY = kinectController.RightElbowJoint.Position.Y;

            IsLeftHandGrip = kinectController.IsLeftHandGrip;
            IsRightHandGrip = kinectController.IsRightHandGrip;

            //Tracking State - The skeleton-to-depth image alignment is not valid or the skeleton was not detected correctly.
            Joint handLeft = kinectController.LeftHandJoint;
            Joint handRight = kinectController.RightHandJoint;
            // One tracked hand is enough to enter; each mode below then checks grips and active
            // hands itself.
            if (activateKinectInteraction && (handLeft.TrackingState == JointTrackingState.Tracked || handRight.TrackingState == JointTrackingState.Tracked))
            {
                Point oldFirstHandPoint = new Point(oldFirstHandXPoint, oldFirstHandYPoint);
                Point oldSecondHandPoint = new Point(oldSecondHandXPoint, oldSecondHandYPoint);
                Point currentFirstHandPoint = new Point(LeftHandX, LeftHandY);
                Point currentSecondHandPoint = new Point(RightHandX, RightHandY);

                //map the old and new points to a location in the Map control
                Location locationOldPoint = refBingMap.ViewportPointToLocation(oldFirstHandPoint);
                // Hand screen points as map locations, before anything changes the map this frame;
                // pan uses the old-minus-new difference.
                Location locationOldPoint2 = refBingMap.ViewportPointToLocation(oldSecondHandPoint);
                Location locationNextPoint = refBingMap.ViewportPointToLocation(currentFirstHandPoint);
                Location locationNextPoint2 = refBingMap.ViewportPointToLocation(currentSecondHandPoint);

                //zoom interaction modes
                switch (currentZoomInteraction)
                {
                    //no zoom
                    case ZoomInteractionType.NONE:
                        
                        kinectController.activateCursor = false;
                        break;

                    //zoom by nuance pinch-to-zoom or two hands zoom
                    case ZoomInteractionType.DEFAULT:
                        // Worked out every frame so the stored distance follows the hands even
                        // while they are not gripped.
                        double distance = kinectController.GetDistanceBetweenPoints(LeftHandX, LeftHandY, RightHandX, RightHandY);
                        if (IsLeftHandGrip && IsRightHandGrip && kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                        {
                            // Hands moving 100 px further apart zoom in by 0.5; moving 100 px
                            // closer zooms out by 0.5.
                            var diff = distance - distanceBetweenTwoHands;
                            MapZoomLevel += diff / 200;
                            if (MapZoomLevel < minZoomLevel)
                                MapZoomLevel = minZoomLevel;

                            if (MapZoomLevel > maxZoomLevel)
                                MapZoomLevel = maxZoomLevel;

                            distanceBetweenTwoHands = distance;
                        }
                        else
                        {
                            // Keeps the stored distance current, so the first gripped frame
                            // measures only that frame's movement.
                            distanceBetweenTwoHands = distance;
                        }
                        break; //End of Zoom DEFAULT


                    //zoom with by top right circle - pan to the gesture area --> move hand from the pan gesture area to twist
                    case ZoomInteractionType.NAVIGATION_PANEL:
                        // Both hands gripped and active. The non-primary hand's vertical move
                        // zooms, and the primary hand's point anchors it.
                        double newHandPoint, oldHandPoint, oldPointX, oldPointY;
                        Location locationPoint;
                        if (IsLeftHandGrip && IsRightHandGrip && kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                        {
                            //get the primary hand user location
                            if (kinectController.IsRightHandPrimaryForUser)
                            {
                                // With the right hand primary, the left hand's Y drives zoom and
                                // the right hand's old point is the anchor.
                                newHandPoint = LeftHandY;
                                oldHandPoint = oldFirstHandYPoint;
                                oldPointX = oldSecondHandXPoint;
                                oldPointY = oldSecondHandYPoint;
                                locationPoint = locationOldPoint2;
                            }
                            else
                            {
                                newHandPoint = RightHandY;
                                oldHandPoint = oldSecondHandYPoint;
                                oldPointX = oldFirstHandXPoint;
                                oldPointY = oldFirstHandYPoint;
                                locationPoint = locationOldPoint;
                            }
                            //zoom in or out by map center
                            var diff = newHandPoint - oldHandPoint;
                            // MapCenter is set to the anchor location and restored around the zoom
                            // change. Dividing by 50 means 25 px of vertical movement changes zoom
                            // by 0.5.
                            var lastMapCenter = this.MapCenter;
                            MapCenter = locationPoint;
                            MapZoomLevel += diff / 50;
                            MapCenter = lastMapCenter;
                            // The recentering below runs only when zoom was not clamped this
                            // frame.
                            if (MapZoomLevel < minZoomLevel)
                                MapZoomLevel = minZoomLevel;

                            else if (MapZoomLevel > maxZoomLevel)
                                MapZoomLevel = maxZoomLevel;

                            else
                            {
                                // The anchor's screen point is converted again. Once the map has
                                // taken the new zoom, the shift between the two locations is taken
                                // off the center so the spot under the primary hand stays there.
                                Point oldPointPoint = new Point(oldPointX, oldPointY);
                                var locationOldPointPoint = refBingMap.ViewportPointToLocation(oldPointPoint);
                                lastMapCenter.Latitude -= (locationOldPointPoint.Latitude - locationPoint.Latitude);
                                lastMapCenter.Longitude -= (locationOldPointPoint.Longitude - locationPoint.Longitude);
                                MapCenter = lastMapCenter;
                            }
                        }
                        break; //End of Zoom NAVIGATION_PANEL
                       
                        
                    //zoom with by right circle change of cursor to triangle right - pan to the gesture area --> move hand from the pan gesture area from side to side
                    case ZoomInteractionType.CIRCLE:
                        
                        if (IsLeftHandGrip && IsRightHandGrip && kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                        {
                            double oldHandJointX, oldElbowJointX;
                            
                            //get the primary hand user location
                            if (kinectController.IsRightHandPrimaryForUser)
                            {
                                newHandPoint = LeftHandY;
                                oldHandPoint = oldFirstHandYPoint;
                                oldHandJointX = oldFirstHandJointX;
                                oldElbowJointX = oldfirstElbowJointX;
                                oldPointX = oldSecondHandXPoint;
                                oldPointY = oldSecondHandYPoint;
                                locationPoint = locationOldPoint2;
                            }
                            else
                            {
                                newHandPoint = RightHandY;
                                oldHandPoint = oldSecondHandYPoint;
                                oldHandJointX = oldSecondHandJointX;
                                oldElbowJointX = oldsecondElbowJointX;
                                oldPointX = oldFirstHandXPoint;
                                oldPointY = oldFirstHandYPoint;
                                locationPoint = locationOldPoint;
                            }
                            //zoom in or out by map center
                            var diff = newHandPoint - oldHandPoint;
                            var lastMapCenter = this.MapCenter;
                            MapCenter = locationPoint;
                            // Whether the hand joint was right of its elbow in skeleton X sets the
                            // sign. Dividing by 400 means 40 px gives 0.1 zoom levels.
                            if (oldHandJointX > oldElbowJointX)
                                MapZoomLevel += diff / 400;
                            else
                                MapZoomLevel -= diff / 400;
                            MapCenter = lastMapCenter;
                            if (MapZoomLevel < minZoomLevel)
                                MapZoomLevel = minZoomLevel;

                            else if (MapZoomLevel > maxZoomLevel)
                                MapZoomLevel = maxZoomLevel;

                            else
                            {
                                Point oldPointPoint = new Point(oldPointX, oldPointY);
                                var locationOldPointPoint = refBingMap.ViewportPointToLocation(oldPointPoint);
                                lastMapCenter.Latitude -= (locationOldPointPoint.Latitude - locationPoint.Latitude);
                                lastMapCenter.Longitude -= (locationOldPointPoint.Longitude - locationPoint.Longitude);
                                MapCenter = lastMapCenter;
                            }
                        }
                        break; // End of CIRCLE

                    //zoom by push gesture - one hand as maouse pointer
                    case ZoomInteractionType.PUSHING:
                        // The primary hand must be gripped and both hands active. The non-primary
                        // hand's depth change drives zoom.
                        if ( (IsLeftHandGrip && kinectController.IsLeftHandPrimaryForUser) || (IsRightHandGrip && kinectController.IsRightHandPrimaryForUser))
                        {
                            if (kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                            {
                                double newHandPointPoint, oldHandPointPoint;
                                bool isHandGripThePoint;
                                if (kinectController.IsRightHandPrimaryForUser)
                                {
                                    newHandPointPoint = LeftHandJointZ;
                                    oldHandPointPoint = oldFirstHandJointZ;
                                    isHandGripThePoint = IsLeftHandGrip;
                                    oldPointX = oldSecondHandXPoint;
                                    oldPointY = oldSecondHandYPoint;
                                    locationPoint = locationOldPoint2;
                                }
                                else
                                {
                                    newHandPointPoint = RightHandJointZ;
                                    oldHandPointPoint = oldSecondHandJointZ;
                                    isHandGripThePoint = IsRightHandGrip;
                                    oldPointX = oldFirstHandXPoint;
                                    oldPointY = oldFirstHandYPoint;
                                    locationPoint = locationOldPoint;
                                }
                                
                                var diff = newHandPointPoint - oldHandPointPoint;
                                var lastMapCenter = this.MapCenter;
                                MapCenter = locationPoint;
                                // Applied only if that hand is gripped and moving away from the
                                // sensor (Z grows), or open and moving closer.
                                if (isHandGripThePoint && diff > 0 || !isHandGripThePoint && diff < 0)
                                {
                                    // A depth change of 0.05 changes zoom by 0.5.
                                    MapZoomLevel += diff * 10;
                                }
                                MapCenter = lastMapCenter;
                                if (MapZoomLevel < minZoomLevel)
                                    MapZoomLevel = minZoomLevel;

                                else if (MapZoomLevel > maxZoomLevel)
                                    MapZoomLevel = maxZoomLevel;

                                else
                                {
                                    Point oldPointPoint = new Point(oldPointX, oldPointY);
                                    var locationOldPointPoint = refBingMap.ViewportPointToLocation(oldPointPoint);
                                    lastMapCenter.Latitude -= (locationOldPointPoint.Latitude - locationPoint.Latitude);
                                    lastMapCenter.Longitude -= (locationOldPointPoint.Longitude - locationPoint.Longitude);
                                    MapCenter = lastMapCenter;
                                }
                            }

                        }
                        break; // End of case PUSHING
                }

                //rotation interaction modes
                switch (currentRotationInteraction)
                {
                    case RotationInteractionType.DEFAULT:
                        if (IsLeftHandGrip && IsRightHandGrip && kinectController.IsLeftHandActive && kinectController.IsRightHandActive)
                        {
                            if (kinectController.IsRightHandPrimaryForUser || kinectController.IsLeftHandPrimaryForUser)
                            {
                                double delta;
                                Double diff;
                                
                                // Each hand's Y move divided by 5 turns the heading in opposite
                                // directions. Left hand up 10 px and right hand down 10 px each
                                // add 2, so 4 in total; equal moves of both hands cancel.
                                delta = LeftHandY - oldFirstHandYPoint;
                                diff = delta;
                                MapHeading -= diff / 5;

                                delta = RightHandY - oldSecondHandYPoint;
                                diff = delta;
                                MapHeading += diff / 5;
                            }
                        }
                        break; // End of RotationInteractionType.DEFAULT
                    case RotationInteractionType.NONE:
                        break; // End of RotationInteractionType.NONE
                }

                //pan interaction modes
                switch (currentPanInteraction)
                {
                    case PanInteractionType.DEFAULT:
                        // A gripped primary hand pans when the other hand is open. In
                        // NAVIGATION_PANEL, CIRCLE and PUSHING it also pans while the other hand
                        // is gripped for zoom; in DEFAULT zoom two grips mean zoom only.
                        if (refBingMap != null)
                        {
                            //forward while one right hand and no zooming interactions for primary elbow
                            if ((IsRightHandGrip && !IsLeftHandGrip && kinectController.IsRightHandPrimaryForUser) ||
                                ((IsRightHandGrip && (kinectController.IsRightHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.NAVIGATION_PANEL)) ||
                                ((IsRightHandGrip && (kinectController.IsRightHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.CIRCLE)) ||
                                ((IsRightHandGrip && (kinectController.IsRightHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.PUSHING)))
                            {
                                var lat = MapCenter.Latitude;
                                var lon = MapCenter.Longitude;
                                //add the move diff to the map center
                                lat += (locationOldPoint2.Latitude - locationNextPoint2.Latitude);
                                lon += (locationOldPoint2.Longitude - locationNextPoint2.Longitude);
                                // Old minus new location is added to the center, so the map
                                // follows the hand like a drag.
                                MapCenter = new Location(lat, lon);
                            }

                            //fordward while one left hand and no zoom interactions for primary elbow
                            if ((IsLeftHandGrip && !IsRightHandGrip && kinectController.IsLeftHandPrimaryForUser) ||
                                ((IsLeftHandGrip && (kinectController.IsLeftHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.NAVIGATION_PANEL)) ||
                                ((IsLeftHandGrip && (kinectController.IsLeftHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.CIRCLE)) ||
                                ((IsLeftHandGrip && (kinectController.IsLeftHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.PUSHING)))
                            {
                                var lat = MapCenter.Latitude;
                                var lon = MapCenter.Longitude;
                                //add the move diff to the map center
                                lat += (locationOldPoint.Latitude - locationNextPoint.Latitude);
                                lon += (locationOldPoint.Longitude - locationNextPoint.Longitude);
                                MapCenter = new Location(lat, lon);
                            }
                        }
                        break; // End of PanInteractionType.DEFAULT

                    case PanInteractionType.SCROLLING:
                        // Step size falls fast with zoom. At zoom 4, exp is 1.5 and 4^1.5 is 8, so
                        // the right hand steps 0.0625 degrees. At zoom 16 the step is about
                        // 0.00003.
                        var exp = Math.Sqrt(MapZoomLevel) - 0.5;

                        //move north south east west according to the right Hand user position
                        if ((IsRightHandGrip && !IsLeftHandGrip && kinectController.IsRightHandPrimaryForUser) ||
                            ((IsRightHandGrip && (kinectController.IsRightHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.NAVIGATION_PANEL)) ||
                            ((IsRightHandGrip && (kinectController.IsRightHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.CIRCLE)) ||
                            ((IsRightHandGrip && (kinectController.IsRightHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.PUSHING)))
                        {
                            var lat = MapCenter.Latitude;
                            var lon = MapCenter.Longitude;
                            // The hand's half of the display area sets the direction: right half
                            // east, left half west, lower half south, upper half north, since
                            // screen Y grows downward.
                            if (RightHandX > kinectController.DisplayAreaWidth / 2 && RightHandX <= kinectController.DisplayAreaWidth)
                            {
                                lon += 0.5 / Math.Pow(MapZoomLevel, exp);
                            }
                            else if (RightHandX >= 0 && RightHandX < kinectController.DisplayAreaWidth / 2)
                            {
                                lon -= 0.5 / Math.Pow(MapZoomLevel, exp);
                            }
                            else
                            {
                                // A hand outside the display area, or exactly on a center line,
                                // ends the whole pan switch here, so the left-hand block is
                                // skipped and the center stays the same.
                                break;
                            }

                            if (RightHandY > kinectController.DisplayAreaHeight / 2 && RightHandY <= kinectController.DisplayAreaHeight)
                            {
                                lat -= 0.5 / Math.Pow(MapZoomLevel, exp);
                            }
                            else if (RightHandY >= 0 && RightHandY < kinectController.DisplayAreaHeight / 2)
                            {
                                lat += 0.5 / Math.Pow(MapZoomLevel, exp);
                            }
                            else
                            {
                                break;
                            }
                            MapCenter = new Location(lat, lon);
                        }
                        //move north south east west according to the left Hand user position
                        if ((IsLeftHandGrip && !IsRightHandGrip && kinectController.IsLeftHandPrimaryForUser) ||
                            ((IsLeftHandGrip && (kinectController.IsLeftHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.NAVIGATION_PANEL)) ||
                            ((IsLeftHandGrip && (kinectController.IsLeftHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.CIRCLE)) ||
                            ((IsLeftHandGrip && (kinectController.IsLeftHandPrimaryForUser) && currentZoomInteraction == ZoomInteractionType.PUSHING)))
                        {
                            var lat = MapCenter.Latitude;
                            var lon = MapCenter.Longitude;
                            if (LeftHandX > kinectController.DisplayAreaWidth / 2 && LeftHandX <= kinectController.DisplayAreaWidth)
                            {
                                // The left hand steps twice as far as the right hand: 1 instead of
                                // 0.5 over the same power.
                                lon += 1 / Math.Pow(MapZoomLevel, exp);
                            }
                            else if (LeftHandX >= 0 && LeftHandX < kinectController.DisplayAreaWidth / 2)
                            {
                                lon -= 1 / Math.Pow(MapZoomLevel, exp);
                            }
                            else
                            {
                                break;
                            }

                            if (LeftHandY > kinectController.DisplayAreaHeight / 2 && LeftHandY <= kinectController.DisplayAreaHeight)
                            {
                                lat -= 1 / Math.Pow(MapZoomLevel, exp);
                            }
                            else if (LeftHandY >= 0 && LeftHandY < kinectController.DisplayAreaHeight / 2)
                            {
                                lat += 1 / Math.Pow(MapZoomLevel, exp);
                            }
                            else
                            {
                                break;
                            }
                            MapCenter = new Location(lat, lon);
                        }
                        break; // End of PanInteractionType.SCROLLING

                    case PanInteractionType.NONE:
                        break; // End of PanInteractionType.NONE 
                }

                
                // which skeleton join is blue - primary user
                if (IsLeftHandGrip)
                {
                    // Grip (red) wins over primary (blue); any other hand shows white. The right
                    // hand follows the same order.
                    ColorLeft = "Red";
                }
                else if (kinectController.IsLeftHandPrimaryForUser)
                {
                    ColorLeft = "Blue";
                }
                else
                {
                    ColorLeft = "White";
                }
                if (IsRightHandGrip)
                {
                    ColorRight = "Red";
                }
                else if (kinectController.IsRightHandPrimaryForUser)
                {
                    ColorRight = "Blue";
                }
                else
                {
                    ColorRight = "White";
                }

                // If in zoom interaction mode Pushing then show only primary user hand.
                if (currentZoomInteraction == ZoomInteractionType.PUSHING)
                {
                    // Runs after the colors above, so in PUSHING mode the non-primary hand's
                    // ellipse is made transparent.
                    if (kinectController.IsLeftHandPrimaryForUser)
                    {
                        ColorRight = "Transparent";
                    }
                    if (kinectController.IsRightHandPrimaryForUser)
                    {
                        ColorLeft = "Transparent";
                    }
                }
            }
        }
        /// <summary>
        /// Static so the mode can be cycled without an instance; each call moves one step through
        /// the mode combinations.
        /// </summary>
        public static void SwitchInteractionMode()
        {
            if (!MapExists)
                return;

            // The next Kinect frame restores the start view for the new mode.
            resetBingMap = true;
            // Wraps after 6 back to 0.
            interactionState = (interactionState + 1) % 7;
            // Modes by step: 0 drag pan and two-hand zoom, 1 scrolling pan, 2 drag with rotation,
            // 3 scrolling with rotation, 4 navigation panel zoom, 5 push zoom, 6 circle zoom.
            switch (interactionState)
            {
                case 0:
                    currentPanInteraction = BingMapsViewModel.PanInteractionType.DEFAULT;
                    currentZoomInteraction = BingMapsViewModel.ZoomInteractionType.DEFAULT;
                    currentRotationInteraction = BingMapsViewModel.RotationInteractionType.NONE;
                    break;
                case 1:
                    currentPanInteraction = BingMapsViewModel.PanInteractionType.SCROLLING;
                    currentZoomInteraction = BingMapsViewModel.ZoomInteractionType.DEFAULT;
                    currentRotationInteraction = BingMapsViewModel.RotationInteractionType.NONE;
                    break;
                case 2:
                    currentPanInteraction = BingMapsViewModel.PanInteractionType.DEFAULT;
                    currentZoomInteraction = BingMapsViewModel.ZoomInteractionType.DEFAULT;
                    currentRotationInteraction = BingMapsViewModel.RotationInteractionType.DEFAULT;
                    break;
                case 3:
                    currentPanInteraction = BingMapsViewModel.PanInteractionType.SCROLLING;
                    currentZoomInteraction = BingMapsViewModel.ZoomInteractionType.DEFAULT;
                    currentRotationInteraction = BingMapsViewModel.RotationInteractionType.DEFAULT;
                    break;

                case 4:
                    currentPanInteraction = BingMapsViewModel.PanInteractionType.DEFAULT;
                    currentZoomInteraction = BingMapsViewModel.ZoomInteractionType.NAVIGATION_PANEL;
                    currentRotationInteraction = BingMapsViewModel.RotationInteractionType.NONE;
                    break;
                case 5:
                    currentPanInteraction = BingMapsViewModel.PanInteractionType.DEFAULT;
                    currentZoomInteraction = BingMapsViewModel.ZoomInteractionType.PUSHING;
                    currentRotationInteraction = BingMapsViewModel.RotationInteractionType.NONE;
                    break;
                case 6:
                    currentPanInteraction = BingMapsViewModel.PanInteractionType.DEFAULT;
                    currentZoomInteraction = BingMapsViewModel.ZoomInteractionType.CIRCLE;
                    currentRotationInteraction = BingMapsViewModel.RotationInteractionType.NONE;
                    break;
            }
        }
    }
}
