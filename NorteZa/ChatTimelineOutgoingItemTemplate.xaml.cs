/*
 * A Xamarin.Forms ContentView whose content is built from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class ChatTimelineOutgoingItemTemplate : ContentView
    {
        public ChatTimelineOutgoingItemTemplate ()
        {
            // Builds the XAML-declared views; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
