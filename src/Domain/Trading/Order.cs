/*
 * An order belongs to one Position and reports every change to it, and the Position passes the
 * change on to the back office. Its Status changes only through the internal calls that Position
 * makes.
 */
namespace Workshop.Domain.Trading;

public class Order : IOrder
{
    readonly Position position;

    public Order(uint id, Position position, OrderType type, OrderStatus status, Price price, Volume volume)
    {
        Id = id;
        this.position = position;
        Type = type;
        Status = status;
        Price = price;
        Volume = volume;
    }

    public uint Id { get; }
    public OrderType Type { get; }
    public OrderStatus Status { get; private set; }
    public Price Price { get; private set; }
    public Volume Volume { get; private set; }
    public IPosition Position => position;

    /// <summary>
    /// An open order trades in the position's direction; stop-loss and take-profit orders trade
    /// against it, because they close it.
    /// </summary>
    public TradeDirection Direction => Type == OrderType.Open
        ? position.Direction
        : position.Direction == TradeDirection.Buy ? TradeDirection.Sell : TradeDirection.Buy;

    public void AdjustPrice(Price price)
    {
        Price = price;
        position.OrderChanged();
    }

    public void AdjustVolume(Volume volume)
    {
        Volume = volume;
        position.OrderChanged();
    }

    public void Reject() => position.Remove(this);

    internal void Activate() => Status = OrderStatus.Active;

    /// <summary>
    /// Overwrites the volume, so an executed stop-loss records the whole volume that was left when
    /// it executed.
    /// </summary>
    internal void Execute(Volume volume)
    {
        Volume = volume;
        Status = OrderStatus.Executed;
    }
}
