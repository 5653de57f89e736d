/*
 * Pairs a numeric type id with an icon path; the properties raise no change notification.
 */
using Xamarin.Forms;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityModel
    {
        public int TypeId { get; set; }
        public string IconSource { get; set; }
    }    
}
