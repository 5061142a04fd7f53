namespace Workshop.Domain.Trading;

public class OrderFactory : IOrderFactory
{
    readonly IIdentityProvider identityProvider;

    public OrderFactory(IIdentityProvider identityProvider)
    {
        this.identityProvider = identityProvider;
    }

    /// <summary>
    /// An order waits as Created until its position opens; the open order is active at once.
    /// </summary>
    public Order Create(Position position, OrderType type, Price price, Volume volume)
    {
        var status = type == OrderType.Open || position.Opened ? OrderStatus.Active : OrderStatus.Created;
        return new Order(identityProvider.NextOrderId(), position, type, status, price, volume);
    }
}
