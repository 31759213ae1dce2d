/*
 * Turns a page key into a navigation action. Page keys push a new page onto the app's transition
 * navigation stack, popup keys open a popup over the current main page, and the rate, share,
 * more-apps and TV keys start an app action or open a store address instead of navigating. Several
 * cases first prepare state on the shared main view model singleton, such as loading recordings,
 * favorites or search results or creating a theme view model, so that state is ready when the page
 * appears. A key that matches no case falls through the switch and does nothing.
 */
using RadioModel.Interfaces;
using RadioModel.ViewModels;
using RadioModel.Views;
using RadioModel.Views.Popups;
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace RadioModel.Services
{
    public class NavigationService
    {
        public async Task Navigate(string PageName)
        {
            switch (PageName)
            {
                case "Home":
                    // Pops every pushed page and returns to the root of the transition navigation
                    // stack.
                    await App.TransitionNavigateMainPage.PopToRootAsync();
                    break;
                case "RadioRecordedPage":
                    MainViewModel.GetInstance().RadioRecord.LoadRecorded();
                    await Navigate(new RadioRecordedPage());
                    break;
                case "RatePage":
                    MainViewModel.GetInstance().RateAppCommand.Execute(null);
                    break;
                case "SharePage":
                    var model = MainViewModel.GetInstance();
                    DependencyService.Get<IShareService>().ShareApp(model.AppName, model.AppUrlStore);
                    break;
                case "MoreAppsPage":
                    Device.OpenUri(new Uri("https://play.google.com/store/search?q=peltaren"));
                    break;
                case "WatchTvPage":
                    var packNameTv = RadioService.PackNameTv;
                    // Asks the platform share service to open the TV app by the package name held
                    // in RadioService.
                    var watchTvOpen = await DependencyService.Get<IShareService>().OpenTvApp(packNameTv);
                    // When the platform reports the TV app could not be opened, the store listing
                    // for that same package name is opened instead.
                    if (!watchTvOpen )
                        Device.OpenUri(new Uri($"https://play.google.com/store/apps/details?id={packNameTv}"));
                    break;
                case "RadioPage":
                    await Navigate(new StreamPage());
                    break;
                case "ReportPage":
                    await Navigate(new ReportPage());
                    break;
                case "FavoritePage":
                    MainViewModel.GetInstance().ActionFavoriteRadios();
                    await Navigate(new FavoritePage());
                    break;
                case "SearchPage":
                    MainViewModel.GetInstance().ActionSearchRadios();
                    await Navigate(new SearchPage());
                    break;
                case "AboutPage":
                    await Navigate(new AboutPage());
                    break;
                case "ThemesPage":
                    // A new theme view model is assigned before the page is pushed, so each visit
                    // starts from a fresh instance.
                    MainViewModel.GetInstance().ChangeTheme = new ChangeThemeViewModel();
                    await Navigate(new ChangeThemePage());
                    break;
                case "IdiomsPage":
                    await Navigate(new LanguagesPage());
                    break;
                case "MenuPagePopup":
                    await PushPopupAsync(new MenuPopup());
                    break;
                case "CategoryPopup":
                    await PushPopupAsync(new CategoryPopup());
                    break;
                case "PlayerRecordPopup":
                    await PushPopupAsync(new PlayerRecordPopup());
                    break;
            }
        }

        /// <summary>
        /// Shared by all page cases: it sets the back-button text used when navigating back to this
        /// page, then pushes the page onto the transition stack.
        /// </summary>
        static async Task Navigate<T>(T page, bool animate = true) where T : Xamarin.Forms.Page
        {
            NavigationPage.SetBackButtonTitle(page, "Atrás");
            await App.TransitionNavigateMainPage.PushAsync(page, animate);
        }

        /// <summary>
        /// Declared async void, so callers cannot await the pop or see when it finishes.
        /// </summary>
        internal async void NavigatorBackPage(bool animate = true)
        {
            await App.TransitionNavigateMainPage.PopAsync(animate);
        }

        /// <summary>
        /// Popups go through the popup plugin's extension on the current main page's navigation,
        /// not through the transition stack used for pages.
        /// </summary>
        static async Task PushPopupAsync(PopupPage page, bool animate = true)
        {
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushPopupAsync(page, animate);
        }

        /// <summary>
        /// Public counterpart that closes the most recently pushed popup.
        /// </summary>
        public async Task PopPopupAsync(bool animate = true)
        {
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopPopupAsync(animate);
        }
    }
}
