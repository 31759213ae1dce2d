// Stand-in for the phone's screen (nothing is drawn here): what the shown page and the popups over
// it would put on the screen, as text, and the user's taps and swipes on what shows a text.
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Android
{
    public static class Screen
    {
        // Each visible text, page by page from the bottom one: the page's title, then its texts.
        public static List<string> Texts() => Pages().SelectMany(Shown).Select(Text).Where(t => t != null).ToList();

        // A tap on a text: the top-most page that shows it takes it, and the nearest tappable
        // element around the text (a tap recognizer, or a list cell's command) runs.
        public static void Tap(string text)
        {
            var tapped = Around(text).First(e => e is TextCell cell && cell.Command != null || Recognizer<TapGestureRecognizer>(e) != null);
            if (tapped is TextCell tappedCell)
                tappedCell.Command.Execute(tappedCell.CommandParameter);
            else
            {
                var tap = Recognizer<TapGestureRecognizer>(tapped);
                tap.Command.Execute(tap.CommandParameter);
            }
        }

        public static void Swipe(string text, SwipeDirection direction)
        {
            var swiped = Around(text).First(e => Recognizer<SwipeGestureRecognizer>(e, s => s.Direction.HasFlag(direction)) != null);
            Recognizer<SwipeGestureRecognizer>(swiped, s => s.Direction.HasFlag(direction)).SendSwiped((View)swiped, direction);
        }

        static T Recognizer<T>(Element element, Func<T, bool> fits = null) where T : class, IGestureRecognizer =>
            (element as View)?.GestureRecognizers.OfType<T>().FirstOrDefault(fits ?? (r => true));

        // The elements that show the text, top-most page first, each followed by its ancestors.
        static IEnumerable<Element> Around(string text)
        {
            foreach (var shown in Showing(text))
                for (var e = shown; e != null && !(e is Page); e = e.Parent)
                    yield return e;
        }

        static IEnumerable<Element> Showing(string text) => Pages().Reverse().SelectMany(p => Shown(p).Where(e => Text(e) == text));

        static IEnumerable<Page> Pages() =>
            new[] { Application.Current.MainPage is NavigationPage navigation ? navigation.CurrentPage : Application.Current.MainPage }
                .Concat(PopupNavigation.PopupStack);

        static IEnumerable<Element> Shown(Element element)
        {
            if (element is VisualElement view && !view.IsVisible)
                yield break;
            yield return element;
            var children = element is ListView list ? list.TemplatedItems.Cast<Element>().Prepend(list.HeaderElement)
                : element is ViewCell cell ? new[] { cell.View }
                : ((IElementController)element).LogicalChildren;
            foreach (var child in children.Where(c => c != null).ToList())
                foreach (var shown in Shown(child))
                    yield return shown;
        }

        static string Text(Element element) => element switch
        {
            Page page => "== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title),
            Label label => label.Text ?? label.FormattedText?.ToString(),
            SearchBar search => $"[{search.Text ?? search.Placeholder}]",
            TextCell cell => cell.Text,
            _ => null,
        };
    }
}
