/*
 * Supplies the last close and its y coordinate for the price scale, or a false flag and zero
 * without a last bar, plus tick lengths of 10 for next-rank marks and 5 otherwise.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Components.Chart; 

public partial class CurrentPriceScaleLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PricePanelProps Props { get; set; }
	

	internal static uint LineLength(bool isOfNextRank) {
		return isOfNextRank ? 10u : 5u;
	}

	private (bool, Price, double) GetPrice() {
		var lastBar = Props.LastBar;
		if (lastBar == null) {
			return (false, default, 0.0);
		}
		var price = lastBar.Close;
		return (true, price, Props.Scale(price));
	}

	internal static string D(double y) {
		return FormattableString.Invariant($"M5 {y} l10 -8  h29 l1 1 v14 l-1 1 h-29 Z");
	}
}
