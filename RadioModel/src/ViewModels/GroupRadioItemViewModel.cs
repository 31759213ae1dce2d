/*
 * Radio group entry whose command makes it the main view model's selected group, loads that
 * group's radios, marks a group as loaded, shows its title as subtitle and closes the popup.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using RadioModel.Models;
using RadioModel.Services;

namespace RadioModel.ViewModels
{
    public class GroupRadioItemViewModel
    {
        public string Title { get; set; }
        public int CountRadios { get; set; }        
        public List<Radio> Radios { get; set; }

        public ICommand SelectGroupCommand
        {
            get
            {
                return new RelayCommand(SelectCategoryAction);
            }
        }

        private void SelectCategoryAction()
        {
            var mainViewModel = MainViewModel.GetInstance();
            mainViewModel.GroupRadiosSelected = this;
            // Radios are loaded by Title, not taken from the Radios list held here.
            mainViewModel.LoadRadiosCategory(Title);
            mainViewModel.IsGroupLoaded = true;
            mainViewModel.SubTitle = Title;
            new NavigationService().PopPopupAsync(true);
        }
    }
}
