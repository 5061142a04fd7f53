/*
 * Keeps every position in one list and moves them with the price. Hit takes each price move, picks
 * the active orders of positions not yet closed that the move reached, and hands each one to its
 * Position. The Position then calls back into OrderExecuted, PositionClosed and Changed. Those
 * callbacks pass on to the notification service and to the handlers added by Subscribe and
 * SubscribeOnPositionClosed. CurrentPrice, set by Hit, is the reference for manual closes, paper
 * results and the default stop-loss and take-profit prices.
 */
using Workshop.Client.Services;

namespace Workshop.Domain.Trading;

/// <summary>
/// Holds the positions and executes their orders as the price moves.
/// </summary>
public class BackOffice : IBackOffice
{
    readonly GameSettings settings;
    readonly IIdentityProvider identityProvider;
    readonly IOrderFactory orderFactory;
    readonly INotificationService notificationService;
    /// <summary>
    /// Filled by AddPosition; LiveOrders casts each item to Position.
    /// </summary>
    readonly List<IPosition> positions = new();
    /// <summary>
    /// Multicast delegates: the handlers are only ever added here and run synchronously on the
    /// thread that made the change.
    /// </summary>
    Action? changed;
    Action<IPosition, bool>? positionClosed;

    public BackOffice(GameSettings settings, IIdentityProvider identityProvider, IOrderFactory orderFactory, INotificationService notificationService)
    {
        this.settings = settings;
        this.identityProvider = identityProvider;
        this.orderFactory = orderFactory;
        this.notificationService = notificationService;
    }

    public ICollection<IPosition> Positions => positions;

    public Price CurrentPrice { get; private set; }

    /// <summary>
    /// The orders of the positions that are not closed.
    /// </summary>
    public IEnumerable<IOrder> Orders => LiveOrders;

    /// <summary>
    /// Recomputed on each read, so it reflects orders added, removed or executed since the last
    /// read; each position supplies its open, stop-loss and take-profit orders through
    /// Position.Orders.
    /// </summary>
    IEnumerable<Order> LiveOrders => positions.Cast<Position>().Where(p => !p.Closed).SelectMany(p => p.Orders);

    public IPosition AddPosition(TradeDirection direction, Price price, Volume volume, decimal pointCost)
    {
        var position = new Position(identityProvider.NextPositionId(), direction, price, volume, pointCost, this, orderFactory);
        positions.Add(position);
        notificationService.NotifyPositionOpened(position);
        Changed();
        return position;
    }

    /// <summary>
    /// Executes every active order whose price lies in the range, ends included, in the order the
    /// price reaches them. Returns true when a position got closed wholly.
    /// </summary>
    public bool Hit(PriceRange range)
    {
        // Set before any order executes, so that handlers run by those executions read the price
        // at the end of the move.
        CurrentPrice = range.To;
        // ToList takes a snapshot because the executions below change the order lists, since
        // Settle drops unexecuted orders; orders that an open order activates during this call are
        // not in the snapshot and wait for the next range.
        var reached = LiveOrders
            .Where(o => o.Status == OrderStatus.Active && range.Contains(o.Price))
            .OrderBy(o => Math.Abs(o.Price - range.From))
            .ToList();
        var closed = false;
        // The Closed check runs for each item, so once a stop-loss closes a position its other
        // reached orders are skipped; |= does not short-circuit and keeps executing the orders of
        // the other positions.
        foreach (var order in reached.Where(o => !o.Position.Closed))
            closed |= ((Position)order.Position).Execute(order);
        return closed;
    }

    public void Subscribe(Action handler) => changed += handler;

    public void SubscribeOnPositionClosed(Action<IPosition, bool> handler) => positionClosed += handler;

    public void Clear()
    {
        positions.Clear();
        Changed();
    }

    /// <summary>
    /// A Buy's stop-loss lies below the current price and its take-profit above; for a Sell the two
    /// are swapped.
    /// </summary>
    public Price GetClosestStopLossPrice(TradeDirection direction) => direction == TradeDirection.Buy
        ? CurrentPrice - settings.StopLossDistancePoints
        : CurrentPrice + settings.StopLossDistancePoints;

    public Price GetClosestTakeProfitPrice(TradeDirection direction) => direction == TradeDirection.Buy
        ? CurrentPrice + settings.TakeProfitDistancePoints
        : CurrentPrice - settings.TakeProfitDistancePoints;

    internal void Changed() => changed?.Invoke();

    internal void OrderExecuted(Order order)
    {
        notificationService.NotifyOrderExecuted(order);
        Changed();
    }

    /// <summary>
    /// Fires for partial closes as well, with partially telling which case it is, and then notifies
    /// the general change handlers.
    /// </summary>
    internal void PositionClosed(Position position, bool partially)
    {
        notificationService.NotifyPositionClosed(position, partially);
        positionClosed?.Invoke(position, partially);
        Changed();
    }
}
