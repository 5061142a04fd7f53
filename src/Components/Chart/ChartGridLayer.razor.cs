using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Workshop.Client.Components.Chart; 

public partial class ChartGridLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PricePanelProps Props { get; set; }

	/// <summary>
	/// Only marks flagged in Item2 become grid lines, and Item3 is their y coordinate.
	/// </summary>
	public IEnumerable<double> GetMarks() {
		return Props.GetMarks()
			.ToList()
			.Where(m => m.Item2)
			.Select(m => m.Item3);
	}
}
