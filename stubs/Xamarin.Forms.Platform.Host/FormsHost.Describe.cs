// Stand-in for looking at the phone screen: a text outline of the application's pages (main page,
// navigation stacks, flyout detail, tabs and the modal stack). Popups are not included.
using System.Collections.Generic;
using System.Text;

namespace Xamarin.Forms.Platform.Host
{
    public static partial class FormsHost
    {
        /// <summary>Describes what is on screen: the main page tree, then the modal stack (bottom to top).
        /// Call on the main thread (or when nothing else is changing the pages).</summary>
        public static string Describe(Application app)
        {
            var text = new StringBuilder();
            if (app == null)
            {
                return "No application." + System.Environment.NewLine;
            }
            if (app.MainPage == null)
            {
                text.AppendLine("MainPage: (none)");
            }
            else
            {
                text.Append("MainPage: ");
                DescribePage(text, app.MainPage, 0, new HashSet<Page>());
            }
            IReadOnlyList<Page> modals = app.MainPage?.Navigation.ModalStack ?? new Page[0];
            if (modals.Count == 0)
            {
                text.AppendLine("Modal stack: (empty)");
            }
            else
            {
                text.AppendLine("Modal stack (" + modals.Count + ", top last):");
                for (int i = 0; i < modals.Count; i++)
                {
                    text.Append("  [" + i + "] ");
                    DescribePage(text, modals[i], 2, new HashSet<Page>());
                }
            }
            return text.ToString();
        }

        static string Name(Page page)
        {
            string title = string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"";
            return page.GetType().FullName + title;
        }

        // Writes the page on the current line, then its children indented below it.
        static void DescribePage(StringBuilder text, Page page, int indent, HashSet<Page> seen)
        {
            text.AppendLine(Name(page));
            if (!seen.Add(page))
            {
                return;
            }
            string pad = new string(' ', indent + 2);
            if (page is NavigationPage navigation)
            {
                IReadOnlyList<Page> stack = navigation.Navigation.NavigationStack;
                // Every page of the navigation stack is listed, while a phone shows only the top
                // one; the same goes for every tab below and for the flyout even while it is
                // closed, so the outline is the whole page tree rather than only what is visible.
                text.AppendLine(pad + "Navigation stack (" + stack.Count + ", top last):");
                for (int i = 0; i < stack.Count; i++)
                {
                    text.Append(pad + "  [" + i + "] ");
                    DescribePage(text, stack[i], indent + 4, seen);
                }
            }
            else if (page is FlyoutPage flyout)
            {
                text.Append(pad + "Flyout" + (flyout.IsPresented ? " (open)" : "") + ": ");
                if (flyout.Flyout == null)
                {
                    text.AppendLine("(none)");
                }
                else
                {
                    DescribePage(text, flyout.Flyout, indent + 2, seen);
                }
                text.Append(pad + "Detail: ");
                if (flyout.Detail == null)
                {
                    text.AppendLine("(none)");
                }
                else
                {
                    DescribePage(text, flyout.Detail, indent + 2, seen);
                }
            }
            else if (page is IPageContainer<Page> container && page is IElementController controller)
            {
                var children = new List<Page>();
                foreach (Element child in controller.LogicalChildren)
                {
                    if (child is Page childPage)
                    {
                        children.Add(childPage);
                    }
                }
                text.AppendLine(pad + "Pages (" + children.Count + "):");
                for (int i = 0; i < children.Count; i++)
                {
                    string mark = children[i] == container.CurrentPage ? " (current)" : "";
                    text.Append(pad + "  [" + i + "]" + mark + " ");
                    DescribePage(text, children[i], indent + 4, seen);
                }
            }
        }
    }
}
