/*
 * Holds app-wide constants for the app name, database names, report mail and the per-platform
 * package and ad identifiers. It also holds two mutable static values and a helper that shortens
 * radio names for display.
 */
using RadioModel.Interfaces;
using RadioModel.Models;
using Xamarin.Forms;

namespace RadioModel.Services
{
    public static class RadioService
    {
        public const string AppName = "Akashvani AIR";
        public const string DescriptionApp = "Best All India Radio Fm and Stream";
        public const string LocalDBName = "Akashvani2DB";
        public const string HostingDBName = "RadioAIR";
        public const string MailReport = "reports@example.com";

        #region Android
        public const string PackNameApp_Android = "com.peltaren.All_India_Radio_Online";
        public const string AdAppId_Android = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
        public const string AdBannerId_Android = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        public const string AdIntersitialId_Android = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        #endregion

        #region iOS
        public const string PackNameApp_iOS = "com.peltaren.Radio_Spain_Online";
        public const string AdBannerId_iOS = "ca-app-pub-3940256099942544/6300978111";
        public const string AdIntersitialId_iOS = "ca-app-pub-3940256099942544/1033173712";
        #endregion
                
        /// <summary>
        /// A name longer than maxLength is cut to maxLength - 3 characters plus "...", so the
        /// result is exactly maxLength long. For example, a 20-character name with maxLength 10
        /// becomes 7 characters plus the ellipsis. A name of maxLength characters or fewer is
        /// returned unchanged.
        /// </summary>
        public static string ShortNameRadio(string radioName, int maxLength)
        {
            if (radioName.Length > maxLength)
            {
                radioName = radioName.Substring(0, maxLength - 3) + "...";
            }
            return radioName;
        }
        public static bool ShowGroup = true;
        /// <summary>
        /// Read by the navigation service's TV case as the package to open, or to look up in the
        /// store when opening fails.
        /// </summary>
        public static string PackNameTv = "";
    }
}
