/*
 * Builds the report page and binds its XAML to the radio currently selected in the shared main
 * view model.
 */
using RadioModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentPage
    {
        public ReportPage()
        {
            InitializeComponent();
            // The selected radio is read only once, when the page is constructed.
            BindingContext = MainViewModel.GetInstance().SelectedRadio;
        }
    }
}
