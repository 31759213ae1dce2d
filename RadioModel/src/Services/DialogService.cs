/*
 * Shows alerts, yes/no confirmations and option lists on the app's current main page, with button
 * texts taken from the app's translations. Each method returns the dialog's task, so callers await
 * the user's answer.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RadioModel.Services
{
    public class DialogService
    {
        readonly TranslateExtension translate = new TranslateExtension();

        public Task<bool> ShowConfirationMessage(string title, string message) =>
            Application.Current.MainPage.DisplayAlert(title, message, translate.TraslateText("Text_Yes"), translate.TraslateText("Text_No"));

        public Task ShowMessage(string title, string message) =>
            Application.Current.MainPage.DisplayAlert(title, message, translate.TraslateText("Text_Ok"));

        /// <summary>
        /// The chosen option's text, or null when the user cancels.
        /// </summary>
        public async Task<string> ShowOptions(string title, params string[] options)
        {
            var cancel = translate.TraslateText("Text_Cancel");
            var choice = await Application.Current.MainPage.DisplayActionSheet(title, cancel, null, options);
            // A cancel returns the cancel button's text, which is mapped to null; an option whose
            // text equals the cancel text also yields null.
            return choice == cancel ? null : choice;
        }
    }
}
