/*
 * Builds a compiled XAML page and binds it to the object returned by MainViewModel.GetInstance.
 */
using RadioModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FavoritePage : ContentPage
	{
		public FavoritePage()
		{
			InitializeComponent();
			BindingContext = MainViewModel.GetInstance();
		}
	}
}
