namespace NuiKinect.ViewModels
{
  /// <summary>
  /// An empty model that adds nothing to ViewModelBase.
  /// </summary>
  public partial class GoogleEarthViewModel: ViewModelBase
  {
    public GoogleEarthViewModel()
    {
    }
  }
}
