/*
 * Page built from compiled XAML, with its bindings drawing on the RadioRecord object from
 * MainViewModel.GetInstance().
 */
using RadioModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioRecordedPage : ContentPage
    {
        public RadioRecordedPage()
        {
            InitializeComponent();

            // Bindings declared in the XAML resolve against this object.
            BindingContext = MainViewModel.GetInstance().RadioRecord;
        }
    }
}
