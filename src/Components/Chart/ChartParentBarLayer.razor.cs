/*
 * Yields an x coordinate for each bar that starts a parent bar, half a pixel right of the bar's
 * scaled timestamp.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Workshop.Client.Components.Chart; 

public partial class ChartParentBarLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PricePanelProps Props { get; set; }

	public IEnumerable<double> GetMarks() {
		return Props.GetBars().Where(m => m.startsParentBar).Select(m => Props.Scale(m.bar.Timestamp) + 0.5);
	}
}
