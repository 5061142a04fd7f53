/*
 * Emits each panel config in Config.Children, in order, as a DynamicComponent built from that
 * config's component type and parameters. The section adds no wrapping element, so the panels
 * become siblings in the parent markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Workshop.Client.Components.Graph.Config;

namespace Workshop.Client.Components.Graph.Components;

public class ChartSection : ComponentBase
{
    [Parameter, EditorRequired]
    public ChartSectionConfig Config { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        foreach (var panel in Config.Children)
        {
            __builder.OpenComponent<DynamicComponent>(0);
            __builder.AddAttribute(1, "Type", panel.ComponentType);
            __builder.AddAttribute(2, "Parameters", panel.ComponentParameters);
            __builder.CloseComponent();
        }
    }
}
