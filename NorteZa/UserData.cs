namespace NorteZa
{
    /// <summary>The sender of a chat message or an article comment.</summary>
    public class UserData
    {
        public string Name { get; set; }

        /// <summary>Image file or address of the user's avatar.</summary>
        public string Avatar { get; set; }
    }
}
