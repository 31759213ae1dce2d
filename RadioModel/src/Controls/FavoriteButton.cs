/*
 * A heart image that shows whether a station is a favourite and passes taps on to a bound command.
 * Bindings set IsFavorite, and its change callback swaps the image source between the empty and
 * the full heart.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioModel.Controls
{
    /// <summary>
    /// The heart: full while IsFavorite, and a tap runs Command.
    /// </summary>
    public class FavoriteButton : Image
    {
        /// <summary>
        /// The callback runs only when the value actually changes, so the default false relies on
        /// the constructor having set the empty heart.
        /// </summary>
        public static readonly BindableProperty IsFavoriteProperty =
            BindableProperty.Create(nameof(IsFavorite), typeof(bool), typeof(FavoriteButton), false,
                propertyChanged: (button, o, n) => ((FavoriteButton)button).Source = (bool)n ? "ic_favorite_full" : "ic_favorite");

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FavoriteButton));

        public FavoriteButton()
        {
            Source = "ic_favorite";
            // The tap reads Command at tap time, so a command bound after construction works, and
            // a tap with no command (null) does nothing.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Command?.Execute(null)) });
        }

        public bool IsFavorite
        {
            get => (bool)GetValue(IsFavoriteProperty);
            set => SetValue(IsFavoriteProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
