/*
 * Popup sheet whose code-behind loads its XAML layout and dismisses the popup when the close
 * handler fires.
 */
using Rg.Plugins.Popup.Services;

namespace NorteZa
{

    public partial class CustomActionSheet
    {
        public CustomActionSheet()
        {
            InitializeComponent();
        }

        #region Event Handlers

        void OnClose(object sender, System.EventArgs e)
        {
            // Pops the topmost popup with animation; the returned task is not awaited.
            PopupNavigation.Instance.PopAsync(true);
        }
        #endregion
    }

}
