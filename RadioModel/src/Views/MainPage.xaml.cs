/*
 * Code-behind for the main page, bound to the shared MainViewModel instance, that drives the mini
 * player with gestures. A sideways swipe slides the player out, stops the station's audio and
 * clears the selection. An upward swipe opens the radio page. When the player's visibility
 * changes, its offset and opacity are reset so it reappears in place.
 */
using RadioModel.Services;
using RadioModel.ViewModels;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();

			BindingContext = MainViewModel.GetInstance();

		}

		protected override bool OnBackButtonPressed()
		{
			base.OnBackButtonPressed();

			if (RadioService.ShowGroup)
			{
				new NavigationService().Navigate("CategoryPopup");
			}

			// Returning true always cancels the default back navigation, so the back button never
			// leaves this page; it only opens the category popup when groups are shown.
			return true;
		}

		async void SwipeGestureRecognizer_Swiped(System.Object sender, Xamarin.Forms.SwipedEventArgs e)
		{
			if (e.Direction == SwipeDirection.Up || e.Direction == SwipeDirection.Down)
				return;

			if (e.Direction == SwipeDirection.Right)
				await Task.WhenAll(
					miniPlayer.FadeTo(0, 300, Easing.Linear),
					miniPlayer.TranslateTo(500, 0, 300, Easing.Linear));
			else if (e.Direction == SwipeDirection.Left)
				await Task.WhenAll(
					miniPlayer.FadeTo(0, 300, Easing.Linear),
					miniPlayer.TranslateTo(-500, 0, 300, Easing.Linear));

			var selectedRadio = MainViewModel.GetInstance().SelectedRadio;
			// A second swipe that came during the slide-out finds the station already closed.
			if (selectedRadio == null)
				return;

			selectedRadio.CommandStopAudio.Execute(null);

			// This must run before SelectedRadio is cleared, because the lookup matches list
			// entries by that radio's id.
			MainViewModel.GetInstance().Radios.Where(x => x.RadioId == MainViewModel.GetInstance().SelectedRadio?.RadioId).FirstOrDefault().RadioSelected = false;
			MainViewModel.GetInstance().SelectedRadio = null;

			MainViewModel.GetInstance().IsRadioOpen = false;
		}

		void ContentView_PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// This undoes the slide-out, so a later show starts opaque and at its origin.
			if (e.PropertyName == IsVisibleProperty.PropertyName)
			{
				miniPlayer.Opacity = 1.0;
				miniPlayer.TranslationX = 0;
				miniPlayer.TranslationY = 0;
			}
		}

		async void SwipeGestureRecognizer_Swiped_1(System.Object sender, Xamarin.Forms.SwipedEventArgs e)
		{
			if (e.Direction == SwipeDirection.Left || e.Direction == SwipeDirection.Down || e.Direction == SwipeDirection.Right)
				return;

			await new NavigationService().Navigate("RadioPage");

			// This restores the player after the radio page is opened.
			miniPlayer.TranslationY = 0;
			miniPlayer.Opacity = 1.0;
		}

	}
}
