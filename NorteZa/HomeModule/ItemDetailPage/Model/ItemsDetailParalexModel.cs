/*
 * An empty class that holds no state and has a constructor that does nothing.
 */
namespace NorteZa.HomeModule.ItemDetailPage.Model
{
    public class ItemsDetailParalexModel
    {
        public ItemsDetailParalexModel()
        {

        }
    }
}
