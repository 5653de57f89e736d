using NorteZa.Controls;
using System.ComponentModel;
using System.Reactive.Linq;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.HomeModule.ItemListPage.View;
using NorteZa.HomeModule.ItemSearchPage.Model;
using NorteZa.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemSearchPage.View
{
    public partial class ItemSearchPage : ContentPage
    {
    }
}
