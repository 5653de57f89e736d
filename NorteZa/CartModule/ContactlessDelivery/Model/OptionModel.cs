/*
 * A plain pair of text fields, type and value, with no behaviour.
 */
namespace NorteZa.CartModule.ContactlessDelivery.Model
{
    public class OptionModel
    {
        public string type { get; set; }
        public string value { get; set; }
    }
}
