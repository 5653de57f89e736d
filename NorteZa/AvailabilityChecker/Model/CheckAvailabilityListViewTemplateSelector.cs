using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Picks the row template of the availability list: the promotion template for a product with
    /// promotion text, the default one otherwise.
    /// </summary>
    public class CheckAvailabilityListViewTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate WithPromotionTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var product = item as AvailabilityCheckStoreProductDisplayModel;
            return string.IsNullOrEmpty(product?.PromotionDescription) ? DefaultTemplate : WithPromotionTemplate;
        }
    }
}
