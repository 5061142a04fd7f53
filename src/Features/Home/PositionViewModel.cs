/*
 * Presents one trading position for editing on the home screen. The constructor copies the open
 * price, volume and stop-loss price from the position into fields. Each setter then updates its
 * field and pushes the change to the position's orders, so those getters return the copied values.
 * The stop-loss toggle and price property work together: enabling reuses an existing order or
 * chooses a price.
 */
namespace Workshop.Client.Features.Home;

using Workshop.Domain;
using Workshop.Domain.Trading;

public class PositionViewModel
{
    private readonly IPosition position;
    private readonly Workshop.Client.Services.IEmulationGameService game;
    private uint openPrice;
    private uint? stopLossPrice;
    private uint volume;
    private bool stopLossEnabled;
    
    public PositionViewModel(IPosition position, Workshop.Client.Services.IEmulationGameService game)
    {
        this.position = position;
        this.game = game;
        this.openPrice = position.OpenOrder.Price.Value;
        this.volume = position.Volume.Amount;
        // The toggle starts on only when the position already has a stop-loss order.
        stopLossEnabled = (position.StopLossOrder != null);
        if (stopLossEnabled)
        {
            stopLossPrice = position.StopLossOrder?.Price.Value;
        }
    }

    public bool UnableToChangeVolume => !this.position.CanChangeVolume;
    
    public uint OpenPrice
    {
        get => openPrice;
        set
        {
            openPrice = value;
            position.OpenOrder.AdjustPrice(Price.From(openPrice));
        }
    }

    public uint? StopLossPrice
    {
        get => stopLossPrice;
        set
        {
            stopLossPrice = value;
            if (stopLossPrice.HasValue)
            {
                position.SetStopLossOrder(Price.From(stopLossPrice.Value));
            }
            else
            {
                // Clearing the price rejects any current stop-loss order; with no order this does
                // nothing.
                position.StopLossOrder?.Reject();
            }
        }
    }

    public uint TotalVolume
    {
        get => volume;
        set
        {
            volume = value;
            position.OpenOrder.AdjustVolume(Volume.From(volume));
        }
    }

    public decimal? Risk
    {
        get => position.Risk;
        set
        {
        }
    }

    public IEnumerable<uint> Volumes
    {
        get
        {
            // Options run from the take-profit volume (treated as 1 when zero) up to 10; for
            // example, take-profit 3 gives 3 through 10, a count of 8.
            int startValue = (int) position.TakeProfitVolume.Amount;
            if (startValue == 0)
            {
                startValue = 1;
            }
            int count = 10 - startValue + 1;
            return Enumerable.Range(startValue, count).Select(v => (uint) v);
        }
    }

    public bool StopLossDisabled => !stopLossEnabled;
    
    public bool StopLossEnabled
    {
        get => stopLossEnabled;
        set
        {
            stopLossEnabled = value;
            if (stopLossEnabled)
            {
                if (position.StopLossOrder != null)
                {
                    // An existing order wins: the field is refreshed from it and no new order is
                    // placed.
                    stopLossPrice = position.StopLossOrder.Price.Value;
                }
                else
                {
                    // Prefers the last remembered price, otherwise asks the game service for the
                    // closest stop-loss price in the position's direction.
                    uint newStopLossPrice = stopLossPrice.HasValue ? stopLossPrice.Value : game.GetClosestStopLossPrice(position.Direction).Value;
                    // Assigning through the property places the order on the position, not just in
                    // the field.
                    StopLossPrice = newStopLossPrice;
                }
            }
            else
            {
                position.StopLossOrder?.Reject();
                stopLossPrice = null;
            }
        }
    }
}
