/*
 * Picks display colours for trading values: negative amounts are dark red, and zero and above are
 * dark green. Open orders and take-profits get their own colours, with executed take-profits shown
 * differently, and any other order type falls to the stop-loss colours. Line colours reuse the
 * background colour except for open orders.
 */
using MudBlazor;
using Workshop.Client.Features;
using Workshop.Domain.Trading;

namespace Workshop.Client.Extensions;

public static class ColorExtensions
{
    public static string GetColor(this decimal amount) => amount < default(decimal) ? Colors.Red.Darken3 : Colors.Green.Darken2;

    public static string GetBackColor(this OrderType orderType, bool executed) => orderType switch
    {
        OrderType.Open => "lavender",
        OrderType.TakeProfit => executed ? GameColors.TakeProfitPriceExecuted : GameColors.TakeProfitPrice,
        _ => GameColors.StopLossPrice
    };

    public static string GetForeColor(this OrderType orderType) => orderType switch
    {
        OrderType.Open => GameColors.OpenPrice,
        OrderType.TakeProfit => Colors.Gray.Darken4,
        _ => Colors.Gray.Lighten5
    };

    public static string GetLineColor(this OrderType orderType, bool executed) => orderType switch
    {
        OrderType.Open => GameColors.OpenPrice,
        _ => orderType.GetBackColor(executed)
    };
}
