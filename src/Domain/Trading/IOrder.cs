using Workshop.Domain;

namespace Workshop.Domain.Trading;

public interface IOrder
{
    OrderType Type { get; }
    OrderStatus Status { get; }
    Price Price { get; }
    Volume Volume { get; }
    /// <summary>
    /// The side the order trades on: the open order the position's, the closing orders the other.
    /// </summary>
    TradeDirection Direction { get; }
    IPosition Position { get; }
    void AdjustPrice(Price price);
    void AdjustVolume(Volume volume);
    /// <summary>
    /// Removes the order from its position.
    /// </summary>
    void Reject();
}
