using RadioModel.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPopup : PopupPage
    {
        public MenuPopup()
        {
            InitializeComponent();
            // The items are the ones LoadMenu built last, so they follow the chosen language.
            BindingContext = MainViewModel.GetInstance();
        }
    }
}
