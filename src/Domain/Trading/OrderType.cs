/*
 * Open starts a position; StopLoss and TakeProfit close it.
 */
namespace Workshop.Domain.Trading;

public enum OrderType
{
    Open,
    StopLoss,
    TakeProfit
}
