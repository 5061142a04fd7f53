/*
 * Declares the Blazor parameters of a price scale layer: an Id, the Area it draws in and its panel
 * props, all marked EditorRequired.
 */
using Microsoft.AspNetCore.Components;

namespace Workshop.Client.Components.Chart; 

public partial class PriceScaleLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PriceScalePanelProps Props { get; set; }
}
