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
	/// Only marks on the next rank become grid lines, at their y coordinate.
	/// </summary>
	public IEnumerable<double> GetMarks() {
		return Props.GetMarks()
			.ToList()
			.Where(m => m.isOfNextRank)
			.Select(m => m.y);
	}
}
