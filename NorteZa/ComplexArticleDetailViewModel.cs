using System.Collections.Generic;
using System.Linq;

namespace NorteZa
{
    /// <summary>
    /// One article with its gallery, related articles and comments (CardArticlePage,
    /// CurvedHeaderArticlePage). The pages pass their XAML file's name; all get the same sample.
    /// </summary>
    public class ComplexArticleDetailViewModel
    {
        public ComplexArticleDetailViewModel(string pageName)
        {
            var articles = ArticlesListViewModel.CreateArticles();
            Article = articles[0];
            Related = articles.Skip(1).ToList();
            Gallery = articles.ToList();
            Comments = new List<MessageData>
            {
                new MessageData
                {
                    From = new UserData { Name = "Marco Rossi", Avatar = "user_02.png" },
                    Body = "Great news, the strawberries were lovely this week.",
                    When = "1 hour ago",
                },
                new MessageData
                {
                    From = new UserData { Name = "Lena Park", Avatar = "user_03.png" },
                    Body = "Does this include the store in the old town?",
                    When = "30 minutes ago",
                },
            };
        }

        public ArticleData Article { get; }

        /// <summary>Articles whose BackgroundImage the gallery shows.</summary>
        public List<ArticleData> Gallery { get; }

        public List<ArticleData> Related { get; }

        public List<MessageData> Comments { get; }
    }
}
