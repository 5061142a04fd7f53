namespace Workshop.Domain.Trading;

public interface IPosition
{
    uint Id { get; }
    TradeDirection Direction { get; }
    PositionStatus Status { get; }
    bool Pending { get; }
    bool Opened { get; }
    bool Closed { get; }
    IOrder OpenOrder { get; }
    IOrder? StopLossOrder { get; }
    IReadOnlyList<IOrder> TakeProfitOrders { get; }
    /// <summary>
    /// The volume still open, or the volume to open while pending.
    /// </summary>
    Volume Volume { get; }
    /// <summary>
    /// The volume of the take-profits not executed yet.
    /// </summary>
    Volume TakeProfitVolume { get; }
    /// <summary>
    /// The open volume that no take-profit covers.
    /// </summary>
    Volume VolumeToTake { get; }
    decimal PaperAmount { get; }
    decimal FixedAmount { get; }
    IEnumerable<decimal> Results { get; }
    /// <summary>
    /// The money lost if the stop-loss executes, null without one.
    /// </summary>
    decimal? Risk { get; }
    bool CanChangeVolume { get; }
    void SetStopLossOrder(Price price);
    void AddTakeProfitOrder(Price price, Volume volume);
    void Close();
    void Close(Volume volume);
}
