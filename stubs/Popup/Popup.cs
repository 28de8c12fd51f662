// Stand-in for Rg.Plugins.Popup: popup pages, their scale animation and a popup stack; a push sends
// Appearing to the popup and a pop sends Disappearing, as the plugin's renderer does, and the popup's
// web views load their page, as the platform's WebView does once shown.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(object context, object bundle)
        {
        }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : Contracts.IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// No default value is given here, so Animation is null until set; the real PopupPage
        /// starts with a ScaleAnimation.
        /// </summary>
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(Contracts.IPopupAnimation), typeof(PopupPage));

        public Contracts.IPopupAnimation Animation
        {
            get { return (Contracts.IPopupAnimation)GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated)
        {
            Page = page;
            IsAnimated = isAnimated;
        }

        public PopupPage Page { get; }
        public bool IsAnimated { get; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        event EventHandler<Events.PopupNavigationEventArgs> Pushed;
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        class PopupNavigationImpl : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public event EventHandler<Events.PopupNavigationEventArgs> Pushed;

            public IReadOnlyList<PopupPage> PopupStack => stack;

            /// <summary>
            /// Completes at once and plays no animation whatever animate says, unlike the plugin,
            /// which awaits its animation before the task ends.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                stack.Add(page);
                page.IsPlatformEnabled = true;
                page.SendAppearing();
                Load(page);
                Pushed?.Invoke(this, new Events.PopupNavigationEventArgs(page, animate));
                return Task.CompletedTask;
            }

            /// <summary>
            /// Fetches only a visible UrlWebViewSource, with a plain GET whose reply is dropped; an
            /// HtmlWebViewSource loads nothing here, though a platform WebView would render it.
            /// </summary>
            static void Load(Element element)
            {
                if (element is WebView web && web.IsVisible && web.Source is UrlWebViewSource source)
                    _ = new HttpClient().GetAsync(source.Url);
                foreach (var child in ((IElementController)element).LogicalChildren) Load(child);
            }

            public Task PopAsync(bool animate = true)
            {
                if (stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
                var page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                page.SendDisappearing();
                return Task.CompletedTask;
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(page, animate);
    }
}
