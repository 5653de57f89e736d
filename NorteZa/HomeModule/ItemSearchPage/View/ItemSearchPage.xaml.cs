using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemSearchPage.View
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemSearchPage : ContentPage
    {
        public bool isFocus { get; set; } = true;
        private Task updateListTask = Task.CompletedTask;
        public ItemSearchPage()
        {
            InitializeComponent();
            // Runs on every appearance, not just the first, so the view model is told each time
            // the page returns.
            this.Appearing += CurrentPageOnAppearing;
        }
        protected virtual void CurrentPageOnAppearing(object sender, EventArgs eventArgs)
        {
            (BindingContext as ItemSearchPageViewModel).AppearingCurrentPage(eventArgs);
        }

        private void searchBar_ValueChanged(object sender, Syncfusion.SfAutoComplete.XForms.ValueChangedEventArgs e)
        {
            // The handler returns at once and the list refresh runs on a pool thread, so
            // keystrokes never wait on it; refreshes run one after another in keystroke order, and any
            // fault stays in the discarded task.
            updateListTask = updateListTask.ContinueWith(_ =>
            {
                return (BindingContext as ItemSearchPageViewModel).UpdateList(e.Value);

            }, TaskScheduler.Default).Unwrap();

        }

        private void searchBar_Completed(object sender, EventArgs e)
        {
            // Completion runs off the UI thread and is not awaited.
            Task.Run(() =>
           {
               (BindingContext as ItemSearchPageViewModel).SearchCompleted();

           });
        }

    }
}
