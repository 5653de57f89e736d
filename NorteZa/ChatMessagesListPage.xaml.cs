/*
 * Builds this page's controls from its XAML, compiled at build time, then binds the page to a new
 * ChatMessagesListViewModel created with a null argument.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatMessagesListPage : ContentPage
    {
        public ChatMessagesListPage()
        {
            InitializeComponent();

            BindingContext = new ChatMessagesListViewModel(null);
        }
    }
}
