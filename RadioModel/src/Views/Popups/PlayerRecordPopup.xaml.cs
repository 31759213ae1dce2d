/*
 * Shows a popup bound to the RadioRecord of the shared MainViewModel instance, for the selected
 * recording's player. When the popup is dismissed by a background tap or the back button, the
 * selected recording's player is closed first, and then the base popup handles the dismissal.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using RadioModel.ViewModels;

namespace RadioModel.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerRecordPopup : PopupPage
    {
        public PlayerRecordPopup()
        {	
            InitializeComponent();
            // The popup and the view model share the same RadioRecord object, so bindings show its
            // current selection.
            this.BindingContext = MainViewModel.GetInstance().RadioRecord;
        }
		
		protected override bool OnBackgroundClicked()
        {   
           
    		// Closing here runs before the base class dismisses the popup.
    		MainViewModel.GetInstance().RadioRecord.RadioRecordSelected.CloseRecordingPlayer();
            return base.OnBackgroundClicked();
        }
        protected override bool OnBackButtonPressed()
        {
            MainViewModel.GetInstance().RadioRecord.RadioRecordSelected.CloseRecordingPlayer();
            return base.OnBackButtonPressed();
        }
        private void OnClose(object sender, System.EventArgs e)
        {
            PopupNavigation.PopAsync(true);
        }

        protected override System.Threading.Tasks.Task OnAppearingAnimationEndAsync()
        {
            base.OnAppearingAnimationEndAsync();

            // Fades the content to full opacity over 250 ms.
            return Content.FadeTo(1, 250);
        }

        protected override System.Threading.Tasks.Task OnDisappearingAnimationBeginAsync()
        {
            base.OnDisappearingAnimationBeginAsync();

            return Content.FadeTo(1, 250);
        }
    }
}
