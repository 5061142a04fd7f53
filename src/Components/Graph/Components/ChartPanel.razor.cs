/*
 * Renders a panel as a nested svg element positioned and sized by Config.Area with crisp edges.
 * Inside it, each child layer config becomes one DynamicComponent that receives that config's
 * component type and parameters. Children are emitted in order, so later layers paint over earlier
 * ones.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Workshop.Client.Components.Graph.Config;

namespace Workshop.Client.Components.Graph.Components;

public class ChartPanel : ComponentBase
{
    [Parameter, EditorRequired]
    public ChartPanelConfig Config { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "svg");
        __builder.AddAttribute(1, "x", Config.Area.X);
        __builder.AddAttribute(2, "y", Config.Area.Y);
        __builder.AddAttribute(3, "width", Config.Area.Width);
        __builder.AddAttribute(4, "height", Config.Area.Height);
        __builder.AddAttribute(5, "shape-rendering", "crispEdges");

        foreach (var layer in Config.Children)
        {
            __builder.OpenComponent<DynamicComponent>(6);
            __builder.AddAttribute(7, "Type", layer.ComponentType);
            __builder.AddAttribute(8, "Parameters", layer.ComponentParameters);
            __builder.CloseComponent();
        }
        __builder.CloseElement();
    }
}
