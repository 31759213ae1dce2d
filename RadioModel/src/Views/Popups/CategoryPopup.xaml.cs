/*
 * A popup page bound to the shared MainViewModel that can be dismissed by the back button or a
 * background tap only once IsGroupLoaded is true, and otherwise stays open.
 */
using System;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Services;

using RadioModel.ViewModels;

using Rg.Plugins.Popup.Animations;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;


namespace RadioModel.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryPopup : PopupPage
    {
		public CategoryPopup ()
		{
            InitializeComponent();

            // Binds to the singleton view model, so the popup reads the same state the rest of the
            // app updates.
            BindingContext = MainViewModel.GetInstance();
		}

        /// <summary>
        /// Returning true consumes the back press, while false lets the default back handling run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (MainViewModel.GetInstance().IsGroupLoaded)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// For this popup library, returning true closes the popup when the background is tapped.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            if (MainViewModel.GetInstance().IsGroupLoaded)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the top popup from the popup navigation stack.
        /// </summary>
        void OnClose(object sender, EventArgs e)
        {
            PopupNavigation.PopAsync();
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            base.OnAppearingAnimationEndAsync();
            return Content.FadeTo(1, 250);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            base.OnDisappearingAnimationBeginAsync();
            return Content.FadeTo(1, 250);
        }
    }
}
