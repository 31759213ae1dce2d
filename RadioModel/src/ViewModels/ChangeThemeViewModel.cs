/*
 * Backs the theme page. It starts from the saved colour and style indices and lets the user pick
 * from ThemeService's themes and from one item per background style. The command writes the picks'
 * positions back to Settings, applies them and navigates back; nothing is stored before that.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using RadioModel.Services;

namespace RadioModel.ViewModels
{
    /// <summary>
    /// The theme page: a colour theme and a background style, previewed until OK saves them.
    /// </summary>
    public class ChangeThemeViewModel : ViewModelBase
    {
        #region Attributes
        ChangeThemeItemViewModel colorSelected;
        StyleItemViewModel styleSelected;
        #endregion

        #region Properties
        public List<ChangeThemeItemViewModel> ColorList => ThemeService.Themes;
        public List<StyleItemViewModel> StyleList { get; }

        public ChangeThemeItemViewModel ColorSelected
        {
            get => colorSelected;
            set => Set(ref colorSelected, value);
        }

        public StyleItemViewModel StyleSelected
        {
            get => styleSelected;
            set
            {
                Set(ref styleSelected, value);
                // Keeps exactly one style item flagged, the one just set; for example, setting the
                // second item clears the first item's flag.
                StyleList.ForEach(s => s.IsSelected = s == value);
            }
        }
        #endregion

        #region Constructors
        public ChangeThemeViewModel()
        {
            var translate = new TranslateExtension();
            // Both saved indices must be in range of their lists.
            ColorSelected = ColorList[Settings.Color];
            // Each style's preview colour comes from the theme selected when the page is built,
            // and it is not recomputed when ColorSelected changes later.
            StyleList = ThemeService.Styles.Select((name, index) => new StyleItemViewModel
            {
                Name = translate.TraslateText(name),
                ColorPreview = ThemeService.BackgroundColor(ColorSelected, index),
            }).ToList();
            StyleSelected = StyleList[Settings.Style];
        }
        #endregion

        #region Commands
        public ICommand ChangeThemeCommand
        {
            get
            {
                return new RelayCommand(ChangeThemeAction);
            }
        }
        #endregion

        #region Methods
        void ChangeThemeAction()
        {
            // The saved values are list positions, the same indices the constructor reads, so
            // ChangeTheme and the next page visit find the same items.
            Settings.Color = ColorList.IndexOf(ColorSelected);
            Settings.Style = StyleList.IndexOf(StyleSelected);
            ThemeService.ChangeTheme();
            new NavigationService().NavigatorBackPage();
        }
        #endregion
    }
}
