// The phone's part of a start, as a tap on the app's icon: the Android stand-in launches the app
// and this prints what the first screen shows, the page and then any popup over it.
using System;
using Android;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

Phone.Launch(typeof(RadioModel.Droid.MainActivity).Assembly);
Show(((NavigationPage)Application.Current.MainPage).CurrentPage, "");
foreach (var popup in PopupNavigation.PopupStack)
    Show(popup, "");

static void Show(Element element, string indent)
{
    switch (element)
    {
        case VisualElement view when !view.IsVisible:
            break;
        case Page page:
            Console.WriteLine($"{indent}== {page.GetType().Name}: {page.Title}");
            Show(((ContentPage)page).Content, indent + "  ");
            break;
        case Label label:
            Console.WriteLine(indent + (label.Text ?? label.FormattedText?.ToString()));
            break;
        case SearchBar search:
            Console.WriteLine($"{indent}[{search.Text ?? search.Placeholder}]");
            break;
        case ListView list:
            if (list.HeaderElement != null)
                Show(list.HeaderElement, indent);
            foreach (var cell in list.TemplatedItems)
                Show(cell, indent + "| ");
            break;
        case ViewCell cell:
            Show(cell.View, indent);
            break;
        case TextCell cell:
            Console.WriteLine(indent + cell.Text);
            break;
        default:
            foreach (var child in ((IElementController)element).LogicalChildren)
                Show(child, indent);
            break;
    }
}
