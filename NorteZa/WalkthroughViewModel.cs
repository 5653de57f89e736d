using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// Binding context of the walkthrough pages: the steps' buttons run the page's Close and
    /// MoveNext through these commands.
    /// </summary>
    public class WalkthroughViewModel
    {
        public WalkthroughViewModel(Func<Task> close, Func<Task> moveNext)
        {
            CloseCommand = new Command(async () => await close());
            MoveNextCommand = new Command(async () => await moveNext());
        }

        public ICommand CloseCommand { get; }

        public ICommand MoveNextCommand { get; }
    }
}
