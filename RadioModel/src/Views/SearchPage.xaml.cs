/*
 * Xamarin.Forms page code-behind that loads its compiled XAML layout, then binds it to the view
 * model returned by MainViewModel.GetInstance.
 */
using RadioModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML bindings resolve against this object
            // once the page's elements exist.
            BindingContext = MainViewModel.GetInstance();
        }
    }
}
