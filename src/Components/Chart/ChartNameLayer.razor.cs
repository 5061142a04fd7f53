/*
 * Takes the id, area, name and price panel props for a layer that shows the chart's name; it holds
 * no logic.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Workshop.Client.Components.Chart; 

public partial class ChartNameLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public string Name { get; set; }

	[Parameter, EditorRequired]
	public PricePanelProps Props { get; set; }
}
