/*
 * Each construction calls CreateArticles, which builds a new list of new ArticleData objects, so
 * no two view models share the list or its articles, and a change to one page's articles never
 * shows on another page. The articles are hard-coded, with no service or network call, so the list
 * is complete as soon as the constructor returns.
 */
using System.Collections.Generic;

namespace NorteZa
{
    /// <summary>
    /// The articles of the article list pages. The pages pass their XAML file's name (e.g.
    /// "ArticlesFeedPage.xaml"); they all get the same few sample articles.
    /// </summary>
    public class ArticlesListViewModel
    {
        public ArticlesListViewModel(string pageName = null)
        {
            // List has no setter, so this is the only place its reference is set; items can still
            // be added to or removed from it later.
            List = CreateArticles();
        }

        public List<ArticleData> List { get; }

        /// <summary>
        /// Static, so the articles can be built without a view model instance; each call returns
        /// three fresh articles in the same fixed order.
        /// </summary>
        internal static List<ArticleData> CreateArticles()
        {
            return new List<ArticleData>
            {
                new ArticleData
                {
                    // When is ready-made display text rather than a timestamp, so it is shown as
                    // written.
                    Title = "Fresh produce arrives every morning",
                    Section = "STORES",
                    When = "2 hours ago",
                    Body = "Our stores now receive fruit and vegetables from local farms each day before opening.",
                    BackgroundImage = "article_01.jpg",
                    Author = "Ana Silva",
                    Avatar = "user_01.png",
                    Followers = 120,
                    Likes = 45,
                },
                new ArticleData
                {
                    Title = "Five quick dinners for busy weeks",
                    Section = "RECIPES",
                    When = "Yesterday",
                    Body = "Simple meals made from what is already in the pantry, each ready in under thirty minutes.",
                    BackgroundImage = "article_02.jpg",
                    Author = "Marco Rossi",
                    Avatar = "user_02.png",
                    Followers = 87,
                    Likes = 30,
                },
                new ArticleData
                {
                    Title = "Delivery now reaches more towns",
                    Section = "NEWS",
                    When = "3 days ago",
                    Body = "Home delivery has been extended to the towns around the city, with the same delivery slots.",
                    BackgroundImage = "article_03.jpg",
                    Author = "Lena Park",
                    Avatar = "user_03.png",
                    Followers = 64,
                    Likes = 12,
                },
            };
        }
    }
}
