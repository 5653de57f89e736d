using System.Collections.Generic;

namespace NorteZa
{
    /// <summary>
    /// A conversation for the chat pages (ChatMessagesListPage, ChatTimelinePage,
    /// RecentChatListPage). The pages pass their XAML file's name, or null; all get the same sample.
    /// </summary>
    public class ChatMessagesListViewModel
    {
        public ChatMessagesListViewModel(string pageName)
        {
            var ana = new UserData { Name = "Ana Silva", Avatar = "user_01.png" };
            var me = new UserData { Name = "Me", Avatar = "user_04.png" };
            Messages = new List<MessageData>
            {
                new MessageData { From = ana, Body = "Hi! Is my order on its way?", When = "10:40", IsInbound = true, IsRead = true },
                new MessageData { From = me, Body = "Yes, it left the store ten minutes ago.", When = "10:42", IsInbound = false, IsRead = true },
                new MessageData { From = ana, Body = "Great, thank you!", When = "10:43", IsInbound = true, IsRead = false },
            };
        }

        public List<MessageData> Messages { get; }
    }
}
