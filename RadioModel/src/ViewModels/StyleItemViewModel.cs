using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace RadioModel.ViewModels
{
    /// <summary>
    /// A background style of the theme page; choosing it makes it the page's selected style.
    /// </summary>
    public class StyleItemViewModel : ViewModelBase
    {
        bool isSelected;
        Color colorPreview;

        public string Name { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            set => Set(ref isSelected, value);
        }

        public Color ColorPreview
        {
            get => colorPreview;
            set => Set(ref colorPreview, value);
        }

        public ICommand ChangeStyleCommand
        {
            get
            {
                return new RelayCommand(() => MainViewModel.GetInstance().ChangeTheme.StyleSelected = this);
            }
        }
    }
}
