/*
 * Code-behind for a WPF user control that gives itself a new GameControllerViewModel as data
 * context, except in the designer.
 */
using System.Windows.Controls;
using NuiKinect.ViewModels;

namespace NuiKinect.Views
{
	/// <summary>
	/// Interaction logic for GameControllerView.xaml
	/// </summary>
	public partial class GameControllerView : UserControl
	{
		public GameControllerView()
		{
		    // The designer skips building the view model, so its constructor never runs there.
		    if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
		    {
		        DataContext = new GameControllerViewModel();
		    }
			InitializeComponent();
		}
	}
}
