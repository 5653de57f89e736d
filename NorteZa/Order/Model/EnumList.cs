/*
 * Order status and order type enums; unset fields default to Placed and Delivery.
 */
namespace NorteZa.Order.Model
{
    public enum OrderStatus
    {
        Placed,
        Delivered,
        Ready,
        Pending,
        PendingFeedback
    }

    public enum OrderType
    {
        Delivery,
        Pickup
    }
}
