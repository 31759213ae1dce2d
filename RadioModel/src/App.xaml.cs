/*
 * Builds the app's root page: the constructor loads the XAML, initializes FlowListView and
 * installs the navigation page from LoadMainPage, which also stores it in a static property. On
 * start the theme is applied and, if configured, a categories popup opens.
 */
using DLToolkit.Forms.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel
{
    public partial class App : Application
    {
        /// <summary>
        /// Holds the navigation page most recently built by LoadMainPage; any other assembly can
        /// read it but not replace it.
        /// </summary>
        public static NavigationPage TransitionNavigateMainPage { get; internal set; }

        public App()
        {
            InitializeComponent();

#pragma warning disable CS0618 // Type or member is obsolete
            FlowListView.Init();
#pragma warning restore CS0618 // Type or member is obsolete

            MainPage = LoadMainPage();
        }

        /// <summary>
        /// Each call creates a new page and overwrites TransitionNavigateMainPage. The bar
        /// background is bound to the "ToolBarColor" resource, so later theme changes recolor it
        /// without a rebuild.
        /// </summary>
        public static NavigationPage LoadMainPage()
        {
            TransitionNavigateMainPage = new NavigationPage(new Views.MainPage())
            {
                BarTextColor = Color.White
            };

            TransitionNavigateMainPage.SetDynamicResource(NavigationPage.BarBackgroundColorProperty, "ToolBarColor");

            return TransitionNavigateMainPage;
        }

        protected override void OnStart()
        {
            Services.ThemeService.ChangeTheme();

            // While no group of stations is loaded, the categories popup opens over the main page.
            if (Services.RadioService.ShowGroup && !ViewModels.MainViewModel.GetInstance().IsGroupLoaded)
                new Services.NavigationService().Navigate("CategoryPopup");
        }

        protected override void OnSleep()
        {
        }

        protected override async void OnResume()
        {
        }
    }
}
