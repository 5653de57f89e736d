/*
 * Declares async cart helpers for the Nexus product: fetching it, checking whether it is already
 * in the cart, adding its registration fee and removing it.
 */
using NorteZa.HomeModule.ItemListPage.Model;
using System.Threading.Tasks;

namespace NorteZa.Services.ProfileAndNexusService
{
    public interface IProfileAndNexusService
    {
        Task<bool> AddNexusRegistrationFeeToCart(ItemsCategoryHomeModel item);
        Task<ItemsCategoryHomeModel> GetNexusProductAsync();
        Task<bool> IsNexusProductAlreadyExistsInCart(ItemsCategoryHomeModel item);
        Task RemoveNexusProductIfExist();
    }
}
