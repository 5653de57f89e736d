namespace NorteZa
{
    /// <summary>An article of the kit's sample screens, as the article templates and pages show it.</summary>
    public class ArticleData
    {
        public string Title { get; set; }

        public string Section { get; set; }

        /// <summary>How long ago it was published, as shown (e.g. "2 hours ago").</summary>
        public string When { get; set; }

        public string Body { get; set; }

        /// <summary>Image file or address behind the article's header.</summary>
        public string BackgroundImage { get; set; }

        public string Author { get; set; }

        /// <summary>Image file or address of the author's avatar.</summary>
        public string Avatar { get; set; }

        public int Followers { get; set; }

        public int Likes { get; set; }
    }
}
