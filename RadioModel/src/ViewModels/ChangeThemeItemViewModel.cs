/*
 * Theme entry whose command makes it the shared ChangeTheme view model's selected color and copies
 * its toolbar color into the third style preview.
 */
using GalaSoft.MvvmLight.Command;
using RadioModel.Models;
using RadioModel.Services;
using System.Windows.Input;

namespace RadioModel.ViewModels
{
    public class ChangeThemeItemViewModel : Theme
    {
        #region Services
        public DialogService dialogService { get; set; }
        TranslateExtension translate { get; set; }
        #endregion

        public ChangeThemeItemViewModel()
        {
            translate = new TranslateExtension();
        }
        public ICommand ChangeThemeCommand
        {
            get
            {
                return new RelayCommand(ChangeThemeAction);
            }
        }
        async void ChangeThemeAction()
        {
            var changeTheme = MainViewModel.GetInstance().ChangeTheme;
            changeTheme.ColorSelected = this;

            // Requires StyleList to hold at least three entries, or the indexer throws.
            changeTheme.StyleList[2].ColorPreview = ToolbarColor;
        }
    }
}
