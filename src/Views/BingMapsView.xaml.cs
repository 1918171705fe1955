using System.Windows.Controls;
using NuiKinect.ViewModels;

namespace NuiKinect.Views
{
	/// <summary>
	/// Interaction logic for BingMapsView.xaml
	/// </summary>
	public partial class BingMapsView : UserControl
	{
		public BingMapsView()
		{
		    // In the designer no view model is created; DataContext stays unset.
		    if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
		    {
		        DataContext = new BingMapsViewModel();
		    }
			InitializeComponent();

			// The view model converts hand positions through this Map from its first pass on.
			BingMapsViewModel.SetBingMapRef(ref this.BingMap);
		}
	}
}
