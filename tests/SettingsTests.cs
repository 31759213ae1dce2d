/*
 * Checks theme and language settings end to end. Pages are reached through NavigationService by
 * route name, and choices are made by tapping their texts. Start() restarts the app, so values
 * saved in Settings can be verified after a reload. The constructor loads the National group
 * first.
 */
using System.Globalization;
using System.Linq;
using Android;
using RadioModel.Services;
using RadioModel.ViewModels;
using RadioModel.Views;
using Xamarin.Forms;
using Xunit;

namespace RadioModel.Tests
{
    public class SettingsTests : AppTest
    {
        public SettingsTests() => LoadGroup("National");

        [Fact]
        public async System.Threading.Tasks.Task Theme_page_previews_the_choice_and_ok_applies_and_saves_it()
        {
            await new NavigationService().Navigate("ThemesPage");
            var themes = Assert.IsType<ChangeThemePage>(Shown).BindingContext as ChangeThemeViewModel;
            // With nothing saved, theme 5 and style 2 are preselected.
            Assert.Same(ThemeService.Themes[5], themes.ColorSelected);
            Assert.True(themes.StyleList[2].IsSelected);

            // Taps change only the preview; the app resource keeps theme 5's toolbar colour until
            // the command runs.
            Screen.Tap("Red");
            Assert.Equal(ThemeService.Themes[0].ToolbarColor, themes.StyleSelected.ColorPreview);
            Screen.Tap("Dark");
            Assert.Equal(new[] { true, false, false }, themes.StyleList.Select(s => s.IsSelected));
            Assert.Equal(ThemeService.Themes[5].ToolbarColor, Application.Current.Resources["ToolBarColor"]);

            // Applying returns to the main page, recolours the navigation bar and sets the Dark
            // background.
            themes.ChangeThemeCommand.Execute(null);
            Assert.IsType<MainPage>(Shown);
            Assert.Equal(ThemeService.Themes[0].ToolbarColor, App.TransitionNavigateMainPage.BarBackgroundColor);
            Assert.Equal(Color.FromHex("#212121"), Application.Current.Resources["BackgroudColor"]);
            // A restart reads Settings back, so Red as colour 0 and Dark as style 0 must have been
            // saved.
            Start();
            Assert.Equal((0, 0), (Settings.Color, Settings.Style));
            Assert.Equal(ThemeService.Themes[0].AccetColor, Application.Current.Resources["AccetColor"]);
        }

        [Fact]
        public async System.Threading.Tasks.Task Choosing_a_language_asks_first_then_saves_it_and_reloads_the_app_in_it()
        {
            await new NavigationService().Navigate("IdiomsPage");
            Assert.Equal(new[] { "en", "hi" }, Main.Languages.Select(l => l.CodeISO6391).OrderBy(c => c));

            // A false answer declines the confirmation, leaving the page open and the saved
            // language empty.
            Phone.Answers.Enqueue(false);
            Screen.Tap("हिन्दी");
            Assert.Equal("Change the language to हिन्दी?", LastDialog.Message);
            Assert.IsType<LanguagesPage>(Shown);
            Assert.Equal("", Settings.Language);

            Phone.Answers.Enqueue(true);
            Screen.Tap("हिन्दी");
            Assert.Equal("hi", Settings.Language);
            Assert.IsType<MainPage>(Shown);
            // Once accepted, the main page is rebuilt in Hindi, including its title and the first
            // menu entry.
            Assert.Equal("== रेडियो", Screen.Texts()[0]);
            Assert.Equal("होम", Main.Menu[0].Title);
        }

        [Fact]
        public void Until_a_language_is_chosen_the_devices_is_used_and_english_when_it_has_no_texts()
        {
            // The device culture is restored in finally so later tests don't inherit it.
            var device = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("hi-IN");
                Start();
                Assert.Equal("== रेडियो", Screen.Texts()[0]);
                // French has no texts, so the app falls back to English.
                CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
                Start();
                Assert.Equal("== Radios", Screen.Texts()[0]);
            }
            finally
            {
                CultureInfo.CurrentUICulture = device;
            }
        }
    }
}
