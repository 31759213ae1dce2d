// Stand-in for Rg.Plugins.Popup (not served here): a stack of popup pages shown over the app's main
// page, with the members this app calls. A pushed popup takes the application as its parent, so
// the app's resources resolve in it. The back button and a tap outside reach the top popup: back
// closes it unless OnBackButtonPressed answers true, a tap outside closes it when
// OnBackgroundClicked answers true.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupAnimation
    {
        Task Appearing(View content, PopupPage page);
        Task Disappearing(View content, PopupPage page);
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;
        public bool HasBackgroundAnimation { get; set; }

        /// <summary>
        /// Only the scale is animated here: PositionIn, PositionOut and HasBackgroundAnimation are
        /// ignored, where the library's ScaleAnimation also slides the content in from the given
        /// side and fades the background.
        /// </summary>
        public Task Appearing(View content, PopupPage page)
        {
            content.Scale = ScaleIn;
            return content.ScaleTo(1, DurationIn, EasingIn);
        }

        public Task Disappearing(View content, PopupPage page) => content.ScaleTo(ScaleOut, DurationOut, EasingOut);
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public IPopupAnimation Animation { get; set; } = new ScaleAnimation();
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        // Unlike a page, a popup lets the back button close it unless it says otherwise.
        protected override bool OnBackButtonPressed() => false;

        protected virtual Task OnAppearingAnimationEndAsync() => Task.CompletedTask;

        protected virtual Task OnDisappearingAnimationBeginAsync() => Task.CompletedTask;

        public bool SendBackgroundClick()
        {
            var close = OnBackgroundClicked();
            if (close)
                PopupNavigation.RemovePageAsync(this);
            return close;
        }

        internal async Task Appear(bool animate)
        {
            if (animate)
                await Animation.Appearing(Content, this);
            await OnAppearingAnimationEndAsync();
        }

        internal async Task Disappear(bool animate)
        {
            await OnDisappearingAnimationBeginAsync();
            if (animate)
                await Animation.Disappearing(Content, this);
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> stack = new List<PopupPage>();

        public static IReadOnlyList<PopupPage> PopupStack => stack;

        /// <summary>
        /// Pushing a page that is already on the stack adds it a second time here, where the
        /// library refuses it with an exception.
        /// </summary>
        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            stack.Add(page);
            return page.Appear(animate);
        }

        public static Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                throw new InvalidOperationException("No Page in PopupStack");
            return RemovePageAsync(stack[stack.Count - 1], animate);
        }

        public static async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            // A page that is not on the stack is ignored here, where the library throws an
            // InvalidOperationException.
            if (!stack.Remove(page))
                return;
            await page.Disappear(animate);
            page.Parent = null;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) => PopupNavigation.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) => PopupNavigation.PopAsync(animate);
    }
}
