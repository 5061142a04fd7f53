using Microsoft.AspNetCore.Components;

namespace Workshop.Client.Components.Chart; 

public partial class PriceScaleLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PriceScalePanelProps Props { get; set; }

	/// <summary>
	/// Marks of the next rank get the longer tick and a label.
	/// </summary>
	private uint LineLength(bool isOfNextRank) {
		return isOfNextRank ? (uint)10 : (uint)5;
	}
}
