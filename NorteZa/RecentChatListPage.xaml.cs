/*
 * Builds the page's compiled XAML layout, then binds it to a new ChatMessagesListViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentChatListPage : ContentPage
    {
        public RecentChatListPage ()
        {
            InitializeComponent ();
            // Gets "RecentChatListPage.xaml" here; a subclass would pass its own runtime type name
            // instead.
            BindingContext = new ChatMessagesListViewModel(GetType().Name + ".xaml");
        }
    }
}
