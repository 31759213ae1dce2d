/*
 * The app's central view model, reached through GetInstance. The constructor loads every station
 * and category from an embedded JSON resource, marks favourites from the database, and builds the
 * newest-station list, the category groups and the menu. The category and search pages choose a
 * source list and filter it by the search text into FilterRadios, which the player's previous/next
 * buttons also walk. Favourites are recomputed on request, and the language list is built from the
 * translation resources on first read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json.Linq;
using RadioModel.Models;
using RadioModel.Services;
using Xamarin.Forms;

namespace RadioModel.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        #region Services
        readonly NavigationService navigationService = new NavigationService();
        readonly TranslateExtension translate = new TranslateExtension();
        #endregion

        #region Attributes
        // The stations the filter works on: the loaded group, or all of them for the search page.
        List<RadioViewModel> radiosSource = new List<RadioViewModel>();
        List<RadioViewModel> filterRadios;
        List<RadioViewModel> favoriteRadios;
        List<MenuItemViewModel> menu;
        List<LanguageItemViewModel> languages;
        RadioViewModel selectedRadio;
        string subTitle;
        string textFilterRadio;
        bool isGroupLoaded;
        bool isRadioOpen;
        bool isFilterRadios;
        bool isFavoriteRadios;
        #endregion

        #region Properties
        /// <summary>
        /// Every station, loaded once; the other lists hold these same instances, so a flag set on
        /// one station shows in all of them.
        /// </summary>
        public List<RadioViewModel> Radios { get; }
        public List<RadioViewModel> LatestRadios { get; }
        public List<GroupRadioItemViewModel> GroupRadios { get; }
        public GroupRadioItemViewModel GroupRadiosSelected { get; set; }
        public RadioRecordViewModel RadioRecord { get; } = new RadioRecordViewModel();
        public ChangeThemeViewModel ChangeTheme { get; set; }
        public string AppName => RadioService.AppName;
        public string AppUrlStore => "https://play.google.com/store/apps/details?id=" + RadioService.PackNameApp_Android;

        public List<RadioViewModel> FilterRadios
        {
            get => filterRadios;
            set => Set(ref filterRadios, value);
        }

        public List<RadioViewModel> FavoriteRadios
        {
            get => favoriteRadios;
            set => Set(ref favoriteRadios, value);
        }

        public List<MenuItemViewModel> Menu
        {
            get => menu;
            set => Set(ref menu, value);
        }

        /// <summary>
        /// Built on first read and cached, so later reads return the same list.
        /// </summary>
        public List<LanguageItemViewModel> Languages => languages ?? (languages = LoadLanguages());

        public RadioViewModel SelectedRadio
        {
            get => selectedRadio;
            set => Set(ref selectedRadio, value);
        }

        public string SubTitle
        {
            get => subTitle;
            set => Set(ref subTitle, value);
        }

        public string TextFilterRadio
        {
            get => textFilterRadio;
            set => Set(ref textFilterRadio, value);
        }

        public bool IsGroupLoaded
        {
            get => isGroupLoaded;
            set => Set(ref isGroupLoaded, value);
        }

        public bool IsRadioOpen
        {
            get => isRadioOpen;
            set => Set(ref isRadioOpen, value);
        }

        public bool IsFilterRadios
        {
            get => isFilterRadios;
            set => Set(ref isFilterRadios, value);
        }

        public bool IsFavoriteRadios
        {
            get => isFavoriteRadios;
            set => Set(ref isFavoriteRadios, value);
        }
        #endregion

        #region Constructors
        public MainViewModel()
        {
            // Set before anything else, so GetInstance returns this object from then on.
            instance = this;

            // Stations and categories ship in the app's data file; favourites are the saved rows.
            JObject data;
            // A missing resource gives a null stream, and the constructor fails.
            using (var reader = new StreamReader(typeof(MainViewModel).Assembly.GetManifestResourceStream("Radios.json")))
                data = JObject.Parse(reader.ReadToEnd());
            Radios = data["Radios"].ToObject<List<RadioViewModel>>();
            // Only ids are read: a station counts as a favourite when a saved row has its RadioId.
            var favorites = new DataService().GetAll<Radio>().Select(r => r.RadioId).ToList();
            Radios.ForEach(r => r.RadioFavorite = favorites.Contains(r.RadioId));
            LatestRadios = Radios.Where(r => r.IsNew).ToList();
            // Groups follow the order of the Categories array. A station whose category isn't
            // listed is in no group, and a listed category with no stations gets an empty group
            // with count 0.
            GroupRadios = data["Categories"].ToObject<List<string>>().Select(category => new GroupRadioItemViewModel
            {
                Title = category,
                Radios = Radios.Where(r => r.RadioCategory == category).ToList<Radio>(),
            }).ToList();
            // The count is stored rather than computed, so it reflects each group at load time.
            GroupRadios.ForEach(g => g.CountRadios = g.Radios.Count);

            LoadMenu();
        }
        #endregion

        #region Commands
        public ICommand FilterRadiosCommand
        {
            get
            {
                return new RelayCommand(FilterRadiosAction);
            }
        }

        public ICommand OpenMenuCommand
        {
            get
            {
                return new RelayCommand(() => navigationService.Navigate("MenuPagePopup"));
            }
        }

        public ICommand RateAppCommand
        {
            get
            {
                return new RelayCommand(() => Device.OpenUri(new Uri(AppUrlStore)));
            }
        }
        #endregion

        #region Methods
        public void LoadRadiosCategory(string category)
        {
            radiosSource = Radios.Where(r => r.RadioCategory == category).ToList();
            // Clearing the search text first makes the new category show in full.
            TextFilterRadio = string.Empty;
            FilterRadiosAction();
        }

        public void ActionSearchRadios()
        {
            // With empty text, FilterRadios becomes this very list, not a copy.
            radiosSource = Radios;
            TextFilterRadio = string.Empty;
            FilterRadiosAction();
        }

        public void ActionFavoriteRadios()
        {
            FavoriteRadios = Radios.Where(r => r.RadioFavorite).ToList();
            // False when no station is a favourite, which drives the page's empty state.
            IsFavoriteRadios = FavoriteRadios.Count > 0;
        }

        /// <summary>
        /// Keeps the stations whose name holds the filter text, in any case; no text keeps all.
        /// </summary>
        void FilterRadiosAction()
        {
            // Empty text passes the source list itself; otherwise a new list is made, for example
            // "rock" keeps "Classic ROCK FM".
            FilterRadios = string.IsNullOrEmpty(TextFilterRadio)
                ? radiosSource
                : radiosSource.Where(r => r.RadioName.IndexOf(TextFilterRadio, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            IsFilterRadios = FilterRadios.Count > 0;
        }

        /// <summary>
        /// One entry per language the app's texts are in: English, the neutral texts, and each
        /// language with texts of its own; a language read before without any has English's set.
        /// </summary>
        List<LanguageItemViewModel> LoadLanguages()
        {
            // The invariant culture's set, loaded with parent fallback; a culture is kept below
            // only when its set is a different object from this one.
            var english = TranslateExtension.Resources.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            return CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .Where(c => c.Name == "en" || c.Name != string.Empty && TranslateExtension.Resources.GetResourceSet(c, true, false) is ResourceSet texts && texts != english)
                .Select(c => new LanguageItemViewModel { Language = c.NativeName, CodeISO6391 = c.TwoLetterISOLanguageName })
                .ToList();
        }

        public void LoadMenu()
        {
            // Each tuple holds the page to open, the translation key of its title and its icon.
            // Titles are translated when the menu is built, so after a language change LoadMenu
            // must run again.
            Menu = new[]
            {
                ("Home", "Menu_Home", "ic_home"),
                ("CategoryPopup", "Menu_Categories", "ic_radio"),
                ("SearchPage", "Menu_Search", "ic_action_search"),
                ("FavoritePage", "Menu_Favorites", "ic_action_favorite"),
                ("RadioRecordedPage", "Menu_Recordings", "ic_rec"),
                ("ThemesPage", "Menu_Themes", "ic_theme"),
                ("IdiomsPage", "Menu_Languages", "ic_language"),
                ("WatchTvPage", "Menu_WatchTv", "ic_tv"),
                ("RatePage", "Menu_Rate", "ic_rate"),
                ("SharePage", "Menu_Share", "ic_share"),
                ("MoreAppsPage", "Menu_MoreApps", "ic_more_apps"),
                ("AboutPage", "Menu_About", "ic_about"),
            }.Select(m => new MenuItemViewModel { PageName = m.Item1, Title = translate.TraslateText(m.Item2), Icon = m.Item3 }).ToList();
        }
        #endregion

        #region Singleton
        static MainViewModel instance;

        public static MainViewModel GetInstance()
        {
            // With no instance yet, the constructor runs and stores itself, so later calls return
            // that same object.
            return instance ?? new MainViewModel();
        }
        #endregion
    }
}
