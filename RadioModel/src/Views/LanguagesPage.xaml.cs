/*
 * Builds the languages page from compiled XAML and binds it to what MainViewModel.GetInstance
 * returns.
 */
using RadioModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagesPage : ContentPage
    {
        public LanguagesPage()
        {
            InitializeComponent();
            BindingContext = MainViewModel.GetInstance();
        }
    }
}
