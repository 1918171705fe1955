namespace NuiKinect.ViewModels
{
    /// <summary>
    /// Declares no members; it has only PropertyChanged support from ViewModelBase.
    /// </summary>
    public partial class GoogleEarthViewModel : ViewModelBase
    {
    }
}
