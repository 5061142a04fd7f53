using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Workshop.Client.Components.Chart; 

public partial class PriceLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PricePanelProps Props { get; set; }

	/// <summary>
	/// One pixel of the bar slot is left free, so neighbouring candles do not touch.
	/// </summary>
	private double BodyWidth => Math.Max(Props.CandleWidth - 1, 1);

	/// <summary>
	/// A wick from High to Low and a body from Open to Close, at least one pixel tall. Bars that
	/// close at or above their open are drawn as up bars.
	/// </summary>
	public IEnumerable<(double x, double high, double low, double top, double height, string color)> GetCandles() {
		return Props.GetBars().Select(b => {
			var (bar, _) = b;
			var open = Props.Scale(bar.Open);
			var close = Props.Scale(bar.Close);
			var color = bar.Close >= bar.Open ? Colors.Green.Darken2 : Colors.Red.Darken4;
			return (Props.Scale(bar.Timestamp), Props.Scale(bar.High), Props.Scale(bar.Low),
				Math.Min(open, close), Math.Max(Math.Abs(open - close), 1), color);
		});
	}
}
