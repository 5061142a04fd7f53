/*
 * A position is created Pending, with an open order made by the factory. Executing that order
 * makes it Opened and activates its waiting stop-loss and take-profit orders. Executing those
 * orders, or calling Close, fixes one result for each closed slice, and the position turns Closed
 * once no volume is left. Volume is derived, the open order's volume minus closedAmount, so fixing
 * a result is what shrinks it. Every change goes back to the BackOffice, which notifies the
 * subscribers.
 */
namespace Workshop.Domain.Trading;

public class Position : IPosition
{
    readonly BackOffice backOffice;
    readonly IOrderFactory orderFactory;
    readonly decimal pointCost;
    readonly Order openOrder;
    Order? stopLossOrder;
    readonly List<Order> takeProfitOrders = new();
    /// <summary>
    /// One entry for each closed slice, in closing order; closedAmount is the sum of those slices'
    /// volumes.
    /// </summary>
    readonly List<decimal> results = new();
    uint closedAmount;

    public Position(uint id, TradeDirection direction, Price price, Volume volume, decimal pointCost, BackOffice backOffice, IOrderFactory orderFactory)
    {
        Id = id;
        Direction = direction;
        this.pointCost = pointCost;
        this.backOffice = backOffice;
        this.orderFactory = orderFactory;
        openOrder = orderFactory.Create(this, OrderType.Open, price, volume);
    }

    public uint Id { get; }
    public TradeDirection Direction { get; }
    public PositionStatus Status { get; private set; }
    public bool Pending => Status == PositionStatus.Pending;
    public bool Opened => Status == PositionStatus.Opened;
    public bool Closed => Status == PositionStatus.Closed;
    public IOrder OpenOrder => openOrder;
    public IOrder? StopLossOrder => stopLossOrder;
    public IReadOnlyList<IOrder> TakeProfitOrders => takeProfitOrders;
    /// <summary>
    /// E.g. opened with 10 after a take-profit of 4 has executed: 10 − 4 = 6 left.
    /// </summary>
    public Volume Volume => Volume.From(openOrder.Volume.Amount - closedAmount);
    /// <summary>
    /// Only take-profits still waiting count here; those already executed are part of closedAmount.
    /// </summary>
    public Volume TakeProfitVolume => takeProfitOrders
        .Where(o => o.Status != OrderStatus.Executed)
        .Aggregate((Volume)0u, (sum, o) => sum + o.Volume);
    /// <summary>
    /// The volume that no waiting take-profit covers, e.g. 10 left with a take-profit of 4 gives 6.
    /// </summary>
    public Volume VolumeToTake => Volume.From(Volume.Amount - TakeProfitVolume.Amount);
    /// <summary>
    /// Unrealised result at the back office's current price; it is zero while the position is
    /// pending or closed.
    /// </summary>
    public decimal PaperAmount => Opened ? Result(backOffice.CurrentPrice, Volume) : 0;
    public decimal FixedAmount => results.Sum();
    public IEnumerable<decimal> Results => results;
    /// <summary>
    /// Positive when the stop-loss lies on the losing side: a Buy at 100 with a stop at 95, volume
    /// 10 and point cost 0.1 gives Result −5, so Risk is 5.
    /// </summary>
    public decimal? Risk => stopLossOrder == null ? null : -Result(stopLossOrder.Price, Volume);
    public bool CanChangeVolume => Pending;

    /// <summary>
    /// Open order first, then the stop-loss if there is one, then the take-profits; OfType drops
    /// the null stop-loss.
    /// </summary>
    internal IEnumerable<Order> Orders => new[] { openOrder, stopLossOrder }.OfType<Order>().Concat(takeProfitOrders);

    /// <summary>
    /// Buy gains when the price rises, Sell when it falls.
    /// </summary>
    decimal Result(Price price, Volume volume)
    {
        // E.g. a Sell opened at 100 with the price at 96 makes 4 points; with volume 10 and point
        // cost 0.1 the result is 4.
        var points = Direction == TradeDirection.Buy ? price - openOrder.Price : openOrder.Price - price;
        return points * volume.Amount * pointCost;
    }

    public void SetStopLossOrder(Price price)
    {
        // An existing stop-loss keeps its identity and only moves; AdjustPrice already notifies.
        if (stopLossOrder != null)
        {
            stopLossOrder.AdjustPrice(price);
            return;
        }
        // A new stop-loss is created for the volume open at this moment; when it executes it takes
        // whatever volume is left.
        stopLossOrder = orderFactory.Create(this, OrderType.StopLoss, price, Volume);
        OrderChanged();
    }

    public void AddTakeProfitOrder(Price price, Volume volume)
    {
        // Each call adds a separate take-profit with its own price and volume.
        takeProfitOrders.Add(orderFactory.Create(this, OrderType.TakeProfit, price, volume));
        OrderChanged();
    }

    /// <summary>
    /// A pending position is dropped at once; an opened one closes all its volume at the current
    /// price.
    /// </summary>
    public void Close()
    {
        // A position that is already closed is left as it is.
        if (Opened)
            Close(Volume);
        else if (Pending)
            Settle(partially: false);
    }

    public void Close(Volume volume)
    {
        // Fixes the slice at the current price rather than at an order price; the close is partial
        // while volume remains, e.g. closing 6 of 10 leaves 4 and the position stays Opened.
        Fix(volume, backOffice.CurrentPrice);
        Settle(Volume.Amount > 0);
    }

    internal void OrderChanged() => backOffice.Changed();

    internal void Remove(Order order)
    {
        // An order that is not the stop-loss is looked for among the take-profits; List.Remove
        // ignores an order the list does not hold.
        if (order == stopLossOrder)
            stopLossOrder = null;
        else
            takeProfitOrders.Remove(order);
        OrderChanged();
    }

    /// <summary>
    /// The open order opens the position and activates its waiting orders; a stop-loss closes all
    /// the volume left, a take-profit its own. Returns true when the position is closed wholly.
    /// </summary>
    internal bool Execute(Order order)
    {
        // The stop-loss volume is read before Fix shrinks Volume, so it closes exactly what is
        // left.
        order.Execute(order.Type == OrderType.StopLoss ? Volume : order.Volume);
        if (order.Type == OrderType.Open)
        {
            Status = PositionStatus.Opened;
            // The open order is already Executed at this point, so only the waiting stop-loss and
            // take-profits become Active.
            foreach (var created in Orders.Where(o => o.Status == OrderStatus.Created))
                created.Activate();
        }
        else
            Fix(order.Volume, order.Price);
        backOffice.OrderExecuted(order);
        // && short-circuits for the open order, so opening never calls Settle or PositionClosed.
        return order.Type != OrderType.Open && Settle(Volume.Amount > 0);
    }

    void Fix(Volume volume, Price price)
    {
        // Result measures from the open order's price, so each slice's result counts from the
        // entry.
        results.Add(Result(price, volume));
        closedAmount += volume.Amount;
    }

    /// <summary>
    /// Once closed wholly, the orders that did not execute leave the position.
    /// </summary>
    bool Settle(bool partially)
    {
        // A partial close only notifies, and the order lists stay as they are.
        if (!partially)
        {
            Status = PositionStatus.Closed;
            // An executed stop-loss is kept so its record remains; one that never executed is
            // dropped.
            if (stopLossOrder?.Status != OrderStatus.Executed)
                stopLossOrder = null;
            takeProfitOrders.RemoveAll(o => o.Status != OrderStatus.Executed);
        }
        backOffice.PositionClosed(this, partially);
        return !partially;
    }
}
