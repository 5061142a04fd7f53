using Microsoft.AspNetCore.Components;

namespace Workshop.Client.Components.Chart; 

/// <summary>
/// A nested svg viewport at Area, so every layer draws in its own local coordinates.
/// </summary>
public partial class PanelLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PanelProps Props { get; set; }

	[Parameter]
	public RenderFragment? ChildContent { get; set; }
}
