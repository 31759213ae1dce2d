/*
 * Checks the side menu against the running app. Each test opens the menu through the main view
 * model's command, taps an entry by its on-screen text, and asserts which page, popup or outgoing
 * link results. The constructor loads the National group first, so the categories popup is already
 * closed when a test begins.
 */
using System;
using System.Linq;
using Android;
using Android.Content;
using RadioModel.Services;
using RadioModel.Views;
using RadioModel.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace RadioModel.Tests
{
    public class MenuTests : AppTest
    {
        public MenuTests() => LoadGroup("National");

        /// <summary>
        /// Asserts that the menu is the only popup before the tap and that no menu popup remains
        /// after it. Every caller therefore starts from a closed menu, and a stray extra popup
        /// fails the test.
        /// </summary>
        static void Menu(string item)
        {
            Main.OpenMenuCommand.Execute(null);
            Assert.IsType<MenuPopup>(PopupNavigation.PopupStack.Single());
            Screen.Tap(item);
            Assert.DoesNotContain(PopupNavigation.PopupStack, p => p is MenuPopup);
        }

        [Fact]
        public void Menu_lists_its_pages_and_a_tap_closes_it_and_opens_the_page()
        {
            Main.OpenMenuCommand.Execute(null);
            // Screen texts list the page first, then each popup under a "== Name" marker. Skipping
            // to the MenuPopup marker and one line past it leaves just the entries, in menu order.
            Assert.Equal(new[] { "Home", "Categories", "Search", "Favourites", "Recordings", "Themes", "Languages", "Watch TV", "Rate the app", "Share the app", "More apps", "About" },
                Screen.Texts().SkipWhile(t => t != "== MenuPopup").Skip(1));
            // Back closes the menu so the helper's single-popup check holds on the next call.
            Phone.Back();

            Menu("Favourites");
            Assert.IsType<FavoritePage>(Shown);
            Menu("Categories");
            // Categories opens a popup instead of a page, so Back is needed before the next menu
            // call.
            Assert.IsType<CategoryPopup>(PopupNavigation.PopupStack.Single());
            Phone.Back();
            Menu("Home");
            Assert.IsType<MainPage>(Shown);
        }

        [Fact]
        public void App_links_open_the_store_share_the_app_and_show_about()
        {
            var store = "https://play.google.com/store/apps/details?id=" + RadioService.PackNameApp_Android;
            Menu("Rate the app");
            Assert.Equal(store, Phone.OpenedUris.Single().AbsoluteUri);

            Menu("Share the app");
            var share = (Intent)Phone.SentIntents.Single().Extras[Intent.ExtraIntent];
            Assert.Equal($"{RadioService.AppName} {store}", share.Extras[Intent.ExtraText]);

            Menu("Watch TV");
            Assert.Equal("https://play.google.com/store/apps/details?id=" + RadioService.PackNameTv, Phone.OpenedUris.Last().AbsoluteUri);
            Menu("More apps");
            // Three links have been opened: rate, Watch TV and More apps. Share goes out as an
            // intent, so it adds none.
            Assert.Equal(3, Phone.OpenedUris.Count);

            Menu("About");
            Assert.IsType<AboutPage>(Shown);
            Assert.Equal(new[] { "== About", RadioService.AppName, RadioService.DescriptionApp }, Screen.Texts());
        }
    }
}
