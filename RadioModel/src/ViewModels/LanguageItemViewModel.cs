/*
 * Language entry that asks the user to confirm switching to its language. On confirmation it
 * stores its ISO code in Settings, reloads the main menu and replaces the application's main page.
 */
using GalaSoft.MvvmLight.Command;
using RadioModel.Models;
using RadioModel.Services;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Windows;
using System.Windows.Input;

namespace RadioModel.ViewModels
{
    public class LanguageItemViewModel : Languages
    {
        #region Services
        public DialogService dialogService { get; set; }
        public NavigationService navigationService { get; set; }
        TranslateExtension translate { get; set; }
        #endregion

        public LanguageItemViewModel()
        {
            navigationService = new NavigationService();

            translate = new TranslateExtension();
        }
        public ICommand ChangeLanguageCommand
        {
            get
            {
                return new RelayCommand(ChangeLanguageAction);
            }
        }

        async void ChangeLanguageAction()
        {
            dialogService = new DialogService();

            // The prompt is the translated message, a space, this item's Language name and a
            // question mark. Declining leaves the settings untouched.
            if (await dialogService.ShowConfirationMessage(translate.TraslateText("Text_Information"), 
                translate.TraslateText("Text_Message5") + " " + Language + "?"))
            {
                             
                SetCulture(CodeISO6391);
            }
        }
         
        /// <summary>
        /// Stores the code first, then reloads the menu, then swaps in a freshly loaded main page.
        /// </summary>
        void SetCulture(string culture)
        {
            Settings.Language = culture;
            MainViewModel.GetInstance().LoadMenu();

            Xamarin.Forms.Application.Current.MainPage = App.LoadMainPage();
        }
    }
}
