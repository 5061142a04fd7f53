/*
 * The side of a position; its closing orders take the other side.
 */
namespace Workshop.Domain.Trading;

public enum TradeDirection
{
    Buy,
    Sell
}
