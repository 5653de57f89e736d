/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML and binds it to a chat
 * messages view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatTimelinePage : ContentPage
    {
        public ChatTimelinePage()
        {
            InitializeComponent();
            // GetType() gives the runtime type, so this page passes "ChatTimelinePage.xaml", while
            // a subclass would pass its own name.
            BindingContext = new ChatMessagesListViewModel(GetType().Name + ".xaml");
        }
    }
}
