/*
 * Builds a resource dictionary whose entries come from its XAML, compiled ahead of time.
 */
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogsResources : Xamarin.Forms.ResourceDictionary
    {
        public DialogsResources()
        {
            // Fills the dictionary from its paired XAML definition.
            InitializeComponent();
        }
    }
}
