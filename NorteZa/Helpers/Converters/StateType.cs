/*
 * Three state kinds with implicit values 0, 1 and 2, in declared order.
 */
namespace NorteZa.Helpers.Converters
{
    public enum StateType
    {
        Donation,
        Sale,
        Utility
    }
}
