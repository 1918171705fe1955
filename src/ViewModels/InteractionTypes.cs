namespace NuiKinect.ViewModels
{
    /// <summary>
    /// Where a hand stands in the interaction volume in front of the shoulders.
    /// </summary>
    public enum HandInteractionState
    {
        None,
        Hover,
        AlmostInContact,
        InContact
    }

    // The interaction modes of BingMapsViewModel; DistanceMessage shows the hand modes by name.
    public enum HandPanInteractionType
    {
        None,
        Regular,
        Following,
        InteractionVolume,
        MouseKeyboard
    }

    public enum HandZoomInteractionType
    {
        None,
        Regular,
        CircleXy,
        ZoomPanel,
        Pushing,
        InteractionVolume,
        Grab,
        MouseKeyboard
    }

    public enum HandRotationInteractionType
    {
        None,
        Regular,
        InteractionVolume,
        MouseKeyboard
    }

    public enum FullBodyPanInteractionType
    {
        None
    }

    public enum FullBodyZoomInteractionType
    {
        None,
        DistanceZoom
    }

    public enum FullBodyRotationInteractionType
    {
        None
    }

    public enum HeadPanInteractionType
    {
        None
    }

    public enum HeadZoomInteractionType
    {
        None
    }

    public enum HeadRotationInteractionType
    {
        None
    }
}
