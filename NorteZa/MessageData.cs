namespace NorteZa
{
    /// <summary>A chat message or an article comment.</summary>
    public class MessageData
    {
        public UserData From { get; set; }

        public string Body { get; set; }

        /// <summary>When it was sent, as shown (e.g. "10:42").</summary>
        public string When { get; set; }

        /// <summary>True for a message received; the chat pages pick the item template by it.</summary>
        public bool IsInbound { get; set; }

        public bool IsRead { get; set; }
    }
}
