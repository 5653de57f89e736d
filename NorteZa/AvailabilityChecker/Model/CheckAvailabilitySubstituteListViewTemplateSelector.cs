using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Picks the row template of the substitute list: the promotion template for a substitute with
    /// promotion text, the default one otherwise.
    /// </summary>
    public class CheckAvailabilitySubstituteListViewTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate WithPromotionTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var product = item as AvailabilityCheckStoreSimilarProductDisplayModel;
            return string.IsNullOrEmpty(product?.PromotionDescription) ? DefaultTemplate : WithPromotionTemplate;
        }
    }
}
