/*
 * Base view model with a change-notifying busy flag and three overridable async hooks that finish
 * at once by default.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorteZa.Helpers.DIBaseViewModel
{
    public class BaseAbstractViewModel : BindableObject
    {
        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                // The literal name must match the property, or bound views miss the change.
                OnPropertyChanged("IsBusy");
            }
        }
        public virtual Task PreInitializeParameters(object navigationData) { return Task.FromResult(false); }
        public virtual Task Initialize(object navigationData) { return Task.FromResult(false); }
        public virtual Task OnAppearing() { return Task.FromResult(false); }
    }
}
