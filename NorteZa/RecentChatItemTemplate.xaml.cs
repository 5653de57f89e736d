/*
 * Code-behind for a reusable Xamarin.Forms view whose layout is defined in its XAML.
 */
namespace NorteZa {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class RecentChatItemTemplate : Xamarin.Forms.ContentView {
        
        public RecentChatItemTemplate() {
            // Builds the XAML-defined content; named child elements are unset until this runs.
            InitializeComponent();
        }
    }
}
