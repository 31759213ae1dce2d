using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioModel.Services
{
    /// <summary>
    /// Text of a resource key in the saved language, or the device's when none is saved; keys
    /// that language lacks fall back to English.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public static readonly ResourceManager Resources = new ResourceManager("RadioModel.src.Resources.AppResources", typeof(TranslateExtension).Assembly);

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider) => TraslateText(Text);

        public string TraslateText(string key)
        {
            var culture = string.IsNullOrEmpty(Settings.Language) ? CultureInfo.CurrentUICulture : new CultureInfo(Settings.Language);
            return Resources.GetString(key, culture) ?? key;
        }
    }
}
