/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml; 

namespace NorteZa
{
    public partial class ChatTimelineIncomingItemTemplate : ContentView
    {
        public ChatTimelineIncomingItemTemplate()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
