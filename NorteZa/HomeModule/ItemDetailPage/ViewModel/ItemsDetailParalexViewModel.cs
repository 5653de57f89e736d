using System.Threading.Tasks;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.ItemDetailPage.Model;

namespace NorteZa.HomeModule.ItemDetailPage.ViewModel
{
    /// <summary>
    /// Item detail variant with a parallax header; it shows the ItemsDetailParalexModel passed
    /// on navigation (an empty one when none is given).
    /// </summary>
    public class ItemsDetailParalexViewModel : BaseViewModel
    {
        private ItemsDetailParalexModel _itemDetail = new ItemsDetailParalexModel();

        public ItemsDetailParalexModel ItemDetail
        {
            get { return _itemDetail; }
            set
            {
                _itemDetail = value;
                OnPropertyChanged(nameof(ItemDetail));
            }
        }

        /// <summary>
        /// Header image height: 40 % of the screen, as on the item detail page.
        /// </summary>
        public double ParallaxableImageHeight => App.DeviceHeight * 0.4;

        public override Task Initialize(object navigationData)
        {
            if (navigationData is ItemsDetailParalexModel model)
            {
                ItemDetail = model;
            }
            return Task.CompletedTask;
        }
    }
}
