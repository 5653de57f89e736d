using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Order.View
{
    /// <summary>
    /// The customer's orders: number, date, type, status and total.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderListPage : ContentPage
    {
        public OrderListPage()
        {
            InitializeComponent();
        }
    }
}
