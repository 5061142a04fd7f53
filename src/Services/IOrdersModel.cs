/*
 * Lists orders, lets handlers subscribe to and unsubscribe from their changes, and returns a new
 * low and high from given ones and a padding.
 */
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Services
{
    public interface IOrdersModel
    {
        IEnumerable<IOrder> Orders { get; }
        void Subscribe(Action handler);
        void Unsubscribe(Action handler);
        (Price, Price) TryExtendPriceRange(Price low, Price high, uint padding);
    }
}
