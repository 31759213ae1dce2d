/*
 * A Xamarin.Forms page that builds its compiled XAML layout, then binds it to the ChangeTheme
 * object held by the shared MainViewModel instance.
 */
using RadioModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeThemePage : ContentPage
    {
        #region Constructor
        public ChangeThemePage()
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so the controls the XAML just created inherit
            // this binding context.
            BindingContext = MainViewModel.GetInstance().ChangeTheme;
        }
        #endregion
    }
}
