// Stand-in for Mopups.Services.MopupService and Mopups.Interfaces.IPopupNavigation: the stack of popup pages shown over
// the app. Pushing a page shows it (OnAppearing), popping hides it (OnDisappearing); the host shows the top one.
using Mopups.Pages;

namespace Mopups.Interfaces
{
    /// <summary>Shows and hides popup pages.</summary>
    public interface IPopupNavigation
    {
        /// <summary>The pages shown, the last one on top.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        /// <summary>Shows <paramref name="page"/> on top.</summary>
        Task PushAsync(PopupPage page, bool animate = true);

        /// <summary>Hides the top page.</summary>
        Task PopAsync(bool animate = true);

        /// <summary>Hides every page.</summary>
        Task PopAllAsync(bool animate = true);
    }
}

namespace Mopups.Services
{
    using Mopups.Interfaces;

    /// <summary>The app's popup navigation.</summary>
    public static class MopupService
    {
        /// <summary>The popup navigation.</summary>
        public static IPopupNavigation Instance { get; } = new PopupNavigation();
    }

    /// <summary>The stack of popup pages.</summary>
    public class PopupNavigation : IPopupNavigation
    {
        readonly List<PopupPage> stack = [];

        /// <inheritdoc/>
        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        /// <inheritdoc/>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null || stack.Contains(page))
                return Task.CompletedTask;
            stack.Add(page);
            page.SendAppearingToPopup();
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            Pop(stack[^1]);
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public Task PopAllAsync(bool animate = true)
        {
            while (stack.Count > 0)
                Pop(stack[^1]);
            return Task.CompletedTask;
        }

        void Pop(PopupPage page)
        {
            stack.Remove(page);
            page.SendDisappearingToPopup();
        }
    }
}
