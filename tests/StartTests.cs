/*
 * Covers startup and the main list. Start() launches the app from saved Settings. The tests check
 * that one MainActivity runs, that the theme resources apply, and that the categories popup stays
 * until a group is chosen. They also cover name filtering and the search page. Tests that call
 * LoadGroup begin with a group loaded, while the others see the popup the app shows on start.
 */
using System.Linq;
using Android;
using RadioModel.Droid;
using RadioModel.Services;
using RadioModel.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace RadioModel.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void Start_shows_the_main_page_in_the_saved_theme_under_the_categories_popup()
        {
            Settings.Color = 2;
            Settings.Style = 1;
            Start();

            Assert.Equal(new[] { typeof(MainActivity) }, Phone.Activities.Select(a => a.GetType()));
            Assert.IsType<MainPage>(Shown);
            Assert.Equal(ThemeService.Themes[2].ToolbarColor, Application.Current.Resources["ToolBarColor"]);
            // Style 1 gives a black background, unlike style 0's #212121 in the theme test.
            Assert.Equal(Color.Black, Application.Current.Resources["BackgroudColor"]);
            // Screen texts run: page title, the search placeholder in brackets, then the popup
            // marker and its heading.
            Assert.Equal(new[] { "== Radios", "[Search a station]", "== CategoryPopup", "Categories" }, Screen.Texts().Take(4));
        }

        [Fact]
        public void Categories_popup_stays_until_a_group_is_loaded_then_back_and_outside_taps_close_it()
        {
            Assert.Contains("Regional", Screen.Texts());
            // The entry after a group's name is its station count, 3 for Regional.
            Assert.Equal("3", Screen.Texts()[Screen.Texts().IndexOf("Regional") + 1]);
            // Neither Back nor a tap outside may close the popup before a group is loaded.
            Phone.Back();
            Phone.TapOutsidePopup();
            Assert.Single(PopupNavigation.PopupStack);

            Screen.Tap("FM Gold");

            Assert.Empty(PopupNavigation.PopupStack);
            Assert.True(Main.IsGroupLoaded);
            Assert.Equal("FM Gold", Main.SubTitle);
            Assert.Equal(new[] { "AIR FM Gold Delhi", "AIR FM Gold Mumbai" }, Main.FilterRadios.Select(r => r.RadioName));
            // With a group loaded and no popup open, Back reopens the categories popup and a
            // second Back closes it.
            Phone.Back();
            Assert.Single(PopupNavigation.PopupStack);
            Phone.Back();
            Assert.Empty(PopupNavigation.PopupStack);
            Phone.Back();
            Phone.TapOutsidePopup();
            Assert.Empty(PopupNavigation.PopupStack);
        }

        [Fact]
        public void Main_list_shows_the_newest_stations_and_the_group_filtered_by_name_in_any_case()
        {
            LoadGroup("Regional");
            // The latest stations come from outside the loaded group, which is why an FM Gold
            // station still shows on the Regional page.
            Assert.Equal(new[] { 1, 3, 6, 10 }, Main.LatestRadios.Select(r => r.RadioId));
            Assert.Contains("AIR Patna", Screen.Texts());
            Assert.Contains("AIR FM Gold Delhi", Screen.Texts());

            // Filtering ignores case, and an empty filter restores the whole group of 3.
            Main.TextFilterRadio = "jAIPUR";
            Main.FilterRadiosCommand.Execute(null);
            Assert.Equal("AIR Jaipur", Assert.Single(Main.FilterRadios).RadioName);
            Assert.DoesNotContain("AIR Patna", Screen.Texts());

            Main.TextFilterRadio = "";
            Main.FilterRadiosCommand.Execute(null);
            Assert.Equal(3, Main.FilterRadios.Count);
        }

        [Fact]
        public async System.Threading.Tasks.Task Search_page_searches_all_stations_and_shows_the_hint_when_none_match()
        {
            LoadGroup("Regional");
            await new NavigationService().Navigate("SearchPage");
            Assert.IsType<SearchPage>(Shown);
            // The search page widens the list to all 11 stations, not just the group.
            Assert.Equal(11, Main.FilterRadios.Count);

            Main.TextFilterRadio = "rainbow";
            Main.FilterRadiosCommand.Execute(null);
            Assert.Equal(2, Main.FilterRadios.Count);

            Main.TextFilterRadio = "nothing like it";
            Main.FilterRadiosCommand.Execute(null);
            // With no match, IsFilterRadios turns false and the hint text is shown instead of the
            // list.
            Assert.False(Main.IsFilterRadios);
            Assert.Contains("No station matches your search", Screen.Texts());
        }
    }
}
