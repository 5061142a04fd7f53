/*
 * Holds the price-level colors used by the trading views, with a lighter variant for prices whose
 * orders have already executed.
 */
using Workshop.Domain.Trading;
namespace Workshop.Client.Features
{
    public static class GameColors
    {
        /// <summary>
        /// Appends "AA" to the color string, so "#6E6699" becomes "#6E6699AA", the same color with
        /// an alpha channel.
        /// </summary>
        public static string Executed(this string color) => color + "AA";
        public static string TakeProfitPrice { get; } = MudBlazor.Colors.Green.Darken3;
        public static string TakeProfitPriceExecuted { get; } = TakeProfitPrice.Executed();
        public static string StopLossPrice { get; } = MudBlazor.Colors.Brown.Default;
        public static string OpenPrice { get; } = "#6E6699";
        public static string OpenPriceExecuted { get; } = OpenPrice.Executed();
        public static string CurrentPrice { get; } = MudBlazor.Colors.Gray.Darken4;
    }
}
