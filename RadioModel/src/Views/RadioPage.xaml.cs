/*
 * Binds the page to the shared view model's selected radio and, each time the page appears, sets
 * the volume slider from that radio.
 */
using RadioModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioPage : ContentPage
    {
        public RadioPage()
        {
            InitializeComponent();
            // The radio is read once, at construction.
            BindingContext = MainViewModel.GetInstance().SelectedRadio;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var radio = MainViewModel.GetInstance().SelectedRadio;
            // With no radio selected, the slider keeps its current value.
            if (radio != null)
            {
                SliderVolume.Value = radio.Volume;
            }
        }
    }
}
