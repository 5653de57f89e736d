/*
 * Code-behind for a Xamarin.Forms resource dictionary whose entries are declared in XAML.
 */
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlFilePath("Controls/Popups/Resources/DialogsResources.xaml")]
    public partial class DialogsResources : Xamarin.Forms.ResourceDictionary
    {
        public DialogsResources()
        {
            // Loads the XAML-declared resources into this dictionary.
            InitializeComponent();
        }
    }
}
