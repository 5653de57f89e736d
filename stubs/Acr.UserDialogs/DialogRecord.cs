// Stand-in for Acr.UserDialogs: one entry of UserDialogs.Log, written for every dialog call so a
// run or a test can see what the user would have been shown.
namespace Acr.UserDialogs
{
    public sealed class DialogRecord
    {
        public DialogRecord(string kind, string title, string message, string answer)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Answer = answer;
        }

        /// <summary>alert, confirm, actionsheet, toast, loading, hideloading or success.</summary>
        public string Kind { get; }

        public string Title { get; }

        public string Message { get; }

        /// <summary>The button the stand-in "pressed" (OK text, Cancel text or the chosen option); null when none.</summary>
        public string Answer { get; }

        public override string ToString()
        {
            string text = "[" + Kind + "]";
            if (Title != null)
            {
                text += " " + Title + ":";
            }
            if (Message != null)
            {
                text += " " + Message;
            }
            return Answer == null ? text : text + " -> " + Answer;
        }
    }
}
