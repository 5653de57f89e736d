using System.Collections.Generic;

namespace NorteZa
{
    /// <summary>
    /// One group of the UI kit's sample screens, as SamplesListItemTemplate and MainMenuItemTemplate
    /// show it.
    /// </summary>
    public class SampleGroup
    {
        public string Name { get; set; }

        public string Icon { get; set; }

        public string Description { get; set; }

        public bool IsFlow { get; set; }
    }

    /// <summary>
    /// The catalogue of the UI kit's sample screens that ship in this folder. App fills it once at
    /// start; RootMasterDetailPage lists it in its menu.
    /// </summary>
    public static class SamplesCatalog
    {
        public static List<SampleGroup> SampleGroups { get; private set; } = new List<SampleGroup>();

        public static void Initialize()
        {
            SampleGroups = new List<SampleGroup>
            {
                new SampleGroup { Name = "Articles", Icon = "\uE8F0", Description = "Article lists, feeds and detail pages" },
                new SampleGroup { Name = "Chat", Icon = "\uE8B0", Description = "Message lists and timelines" },
                new SampleGroup { Name = "Dashboards", Icon = "\uE871", Description = "Flat, icon and image dashboards" },
                new SampleGroup { Name = "Ecommerce", Icon = "\uE8CC", Description = "Product grids, carousels and orders" },
                new SampleGroup { Name = "Forms", Icon = "\uE14F", Description = "Login, sign up and data entry" },
                new SampleGroup { Name = "Navigation", Icon = "\uE5D2", Description = "Lists and cards that lead to pages" },
                new SampleGroup { Name = "Walkthroughs", Icon = "\uE8E5", Description = "Step by step introductions", IsFlow = true },
            };
        }
    }
}
