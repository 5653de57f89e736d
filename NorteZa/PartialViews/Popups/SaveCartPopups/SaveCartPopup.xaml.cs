/*
 * Opens a popup page whose XAML bindings read from a view model built around the caller's string
 * callback.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.SaveCartPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaveCartPopup : PopupPage
    {
        public SaveCartPopup(Action<string> SuccessCallback)
        {
            InitializeComponent();
            // The callback goes to the view model; the page keeps no reference of its own.
            BindingContext = new SaveCartPopupViewModel(SuccessCallback);
        }
    }
}
