/*
 * A colour theme: its title, swatch and text colours, and the toolbar, status bar and accent
 * colours that get applied.
 */
using Xamarin.Forms;

namespace RadioModel.Models
{
    public class Theme
    {
        public string ThemeTitle { get; set; }
        public Color ThemeBoxViewColor { get; set; }
        public Color TextColor { get; set; }
        public Color ToolbarColor { get; set; }
        public Color StatusBarColor { get; set; }
        public Color AccetColor { get; set; }
    }
}
