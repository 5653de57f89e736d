// Stand-in for Rg.Plugins.Popup: PopupNavigation.Instance, the popup stack. Pushing puts a page on
// top and sends it Appearing; popping takes it off and sends Disappearing. Animations run only when
// animate is true and take no time, since nothing is drawn.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public sealed class PopupNavigation
    {
        private readonly object sync = new object();
        private readonly List<PopupPage> stack = new List<PopupPage>();

        private PopupNavigation()
        {
        }

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>A copy of the stack, bottom first, top last.</summary>
        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (sync)
                {
                    return stack.ToArray();
                }
            }
        }

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            int depth;
            lock (sync)
            {
                if (stack.Contains(page))
                {
                    throw new InvalidOperationException($"{page.GetType().FullName} is already on the popup stack.");
                }
                stack.Add(page);
                depth = stack.Count;
            }
            Console.WriteLine($"[popup] push {page.GetType().FullName} (depth {depth})");

            if (page.Parent == null && Application.Current != null)
            {
                page.Parent = Application.Current;
                page.ParentSetByStack = true;
            }
            if (animate && page.Animation != null)
            {
                page.Animation.Preparing(page.Content, page);
            }
            page.SendAppearing();
            if (animate && page.Animation != null)
            {
                await page.Animation.Appearing(page.Content, page);
            }

            // The end hook is not awaited: a page may wait in it (a banner that closes itself after
            // a delay), and the push is complete once the page is shown.
            _ = RunAppearingEndAsync(page);
        }

        /// <summary>Pops the top page; does nothing when the stack is empty.</summary>
        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (sync)
            {
                if (stack.Count == 0)
                {
                    return Task.CompletedTask;
                }
                page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
            }
            return CloseAsync(page, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (sync)
            {
                pages = stack.ToArray();
                stack.Clear();
            }
            for (int i = pages.Length - 1; i >= 0; i--)
            {
                await CloseAsync(pages[i], animate);
            }
        }

        /// <summary>Removes one page wherever it is on the stack.</summary>
        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            lock (sync)
            {
                if (!stack.Remove(page))
                {
                    throw new InvalidOperationException($"{page.GetType().FullName} is not on the popup stack.");
                }
            }
            return CloseAsync(page, animate);
        }

        private static async Task CloseAsync(PopupPage page, bool animate)
        {
            Console.WriteLine($"[popup] pop {page.GetType().FullName}");
            if (animate && page.Animation != null)
            {
                await page.Animation.Disappearing(page.Content, page);
            }
            page.SendDisappearing();
            if (page.ParentSetByStack)
            {
                page.ParentSetByStack = false;
                page.Parent = null;
            }
        }

        private static async Task RunAppearingEndAsync(PopupPage page)
        {
            try
            {
                await page.SendAppearingAnimationEndAsync();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"[popup] {page.GetType().FullName} failed after appearing: {ex}");
            }
        }
    }
}
