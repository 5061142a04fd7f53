/*
 * Gives the y coordinate of the last bar's close on the panel scale, or null when LastBar is null;
 * the value is recomputed each time parameters are set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Workshop.Client.Components.Chart; 

public partial class ChartPriceLevelLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PricePanelProps Props { get; set; }

	private double? y = null;
	
	public double? GetY() {
		var lastBar = Props.LastBar;
		if (lastBar != null) {
			return Props.Scale(lastBar.Close);
		}

		return null;
	}

	protected override void OnParametersSet() {
		base.OnParametersSet();
		y = GetY();
	}
}
