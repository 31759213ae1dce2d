using Xamarin.Forms;

namespace RadioModel.Controls
{
    /// <summary>
    /// List without row selection; the platform draws it.
    /// </summary>
    public class ListViewCustom : ListView
    {
        public ListViewCustom() : base(ListViewCachingStrategy.RecycleElement)
        {
        }
    }

    public enum AdSizes { Banner, SmartBannerPortrait }

    /// <summary>
    /// Place of an ad banner of the given size; the platform's ad view fills it.
    /// </summary>
    public class AdBanner : View
    {
        public AdSizes Size { get; set; }
    }

    /// <summary>
    /// Image that the platform tints, blurs or shadows.
    /// </summary>
    public class ImageExtend : Image
    {
        public Color TintColor { get; set; }
        public bool IsBlurEffect { get; set; }
        public bool IsShadown { get; set; }
    }

    /// <summary>
    /// Slider whose bar the platform paints in BarColor.
    /// </summary>
    public class CustomSlider : Slider
    {
        public Color BarColor { get; set; }
    }
}
