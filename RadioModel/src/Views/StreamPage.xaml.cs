/*
 * Shows the selected radio from the shared main view model and, each time the page appears, sets
 * the volume slider to that radio's stored volume.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamPage : ContentPage
    {
        public StreamPage()
        {
            InitializeComponent();
            // Assigned only once, so a radio selected after construction does not become the
            // binding context.
            BindingContext = ViewModels.MainViewModel.GetInstance().SelectedRadio;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModels.RadioViewModel radio = ViewModels.MainViewModel.GetInstance().SelectedRadio;
            // With no radio selected, the slider keeps its current value.
            if (radio != null)
            {
                SliderVolume.Value = radio.Volume;
            }
        }
    }
}
