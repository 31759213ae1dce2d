/*
 * Holds the app's colour themes and background styles and applies the chosen pair to the
 * application's resource dictionary. ChangeTheme reads the two saved indices and overwrites the
 * named colour resources, so anything that reads those keys afterwards gets the new colours. Each
 * theme is built from three hex colours, and the toolbar colour also serves as the swatch and the
 * button colour.
 */
using System.Collections.Generic;
using RadioModel.Models;
using RadioModel.ViewModels;
using Xamarin.Forms;

namespace RadioModel.Services
{
    public static class ThemeService
    {
        /// <summary>
        /// The colour themes; Settings.Color is an index into this list.
        /// </summary>
        public static List<ChangeThemeItemViewModel> Themes { get; } = new List<ChangeThemeItemViewModel>
        {
            NewTheme("Red", "#D32F2F", "#B71C1C", "#FF8A80"),
            NewTheme("Pink", "#C2185B", "#880E4F", "#FF80AB"),
            NewTheme("Purple", "#7B1FA2", "#4A148C", "#EA80FC"),
            NewTheme("Indigo", "#303F9F", "#1A237E", "#8C9EFF"),
            NewTheme("Blue", "#1976D2", "#0D47A1", "#82B1FF"),
            NewTheme("Teal", "#00796B", "#004D40", "#64FFDA"),
            NewTheme("Green", "#388E3C", "#1B5E20", "#B9F6CA"),
            NewTheme("Orange", "#F57C00", "#E65100", "#FFD180"),
        };

        /// <summary>
        /// Resource keys of the background styles' names; Settings.Style is an index into it.
        /// </summary>
        public static readonly string[] Styles = { "Style_Dark", "Style_Black", "Style_Color" };

        /// <summary>
        /// Style 0 gives a fixed dark grey, 1 gives black, and any other value gives the theme's
        /// toolbar colour; for example, style 2 with the first theme gives that theme's toolbar
        /// colour.
        /// </summary>
        public static Color BackgroundColor(Theme theme, int style) =>
            style == 0 ? Color.FromHex("#212121") : style == 1 ? Color.Black : theme.ToolbarColor;

        public static void ChangeTheme()
        {
            // Settings.Color must be within the list's range, or the indexer throws.
            var theme = Themes[Settings.Color];
            var resources = Application.Current.Resources;
            resources["ToolBarColor"] = theme.ToolbarColor;
            resources["StatusBarColor"] = theme.StatusBarColor;
            resources["AccetColor"] = theme.AccetColor;
            resources["ButtonColor"] = theme.ToolbarColor;
            // Depends on both settings, so it is recomputed here whenever either of them is
            // applied.
            resources["BackgroudColor"] = BackgroundColor(theme, Settings.Style);
        }

        static ChangeThemeItemViewModel NewTheme(string title, string toolbar, string statusBar, string accent) => new ChangeThemeItemViewModel
        {
            ThemeTitle = title,
            ThemeBoxViewColor = Color.FromHex(toolbar),
            TextColor = Color.White,
            ToolbarColor = Color.FromHex(toolbar),
            StatusBarColor = Color.FromHex(statusBar),
            AccetColor = Color.FromHex(accent),
        };
    }
}
