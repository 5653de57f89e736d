/*
 * Trigger action that focuses or unfocuses the autocomplete that fired it, as chosen by Focused.
 */
namespace NorteZa.HomeModule.ItemSearchPage.Model
{
    using Syncfusion.SfAutoComplete.XForms;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class FocusTriggerAction : TriggerAction<SfAutoComplete>
    {
        public bool Focused { get; set; }

        protected async override void Invoke(SfAutoComplete sender)
        {
            // Waits one second first, so Focused is read after the wait rather than at firing.
            await Task.Delay(1000);
            if (Focused)
            {
                sender.Focus();
            }
            else
            {
                ((VisualElement)sender).Unfocus();
            }
        }
    }
}
