using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using RadioModel.Services;

namespace RadioModel.ViewModels
{
    /// <summary>
    /// One entry of the menu popup; PageName is the NavigationService key it opens.
    /// </summary>
    public class MenuItemViewModel
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string PageName { get; set; }

        public ICommand NavigateCommand
        {
            get
            {
                return new RelayCommand(NavigateAction);
            }
        }

        async void NavigateAction()
        {
            var navigationService = new NavigationService();
            await navigationService.PopPopupAsync();
            await navigationService.Navigate(PageName);
        }
    }
}
