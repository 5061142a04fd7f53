/*
 * Renders a ChartConfig as one SVG element sized to the config's applied area, so Apply must have
 * run first. Each section is rendered through DynamicComponent using its own component type and
 * parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Workshop.Client.Components.Graph.Config;

namespace Workshop.Client.Components.Graph;

public class Graph : ComponentBase
{
    [Parameter, EditorRequired]
    public ChartConfig Config { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "svg");
        builder.AddAttribute(1, "width", Config.Area.Width);
        builder.AddAttribute(2, "height", Config.Area.Height);
        builder.AddAttribute(3, "shape-rendering", "crispEdges");

        // Each section's parameters include its own config under "Config".
        foreach (var child in Config.Children)
        {
            builder.OpenComponent<DynamicComponent>(4);
            builder.AddAttribute(5, "Type", child.ComponentType);
            builder.AddAttribute(6, "Parameters", child.ComponentParameters);
            builder.CloseComponent();
        }

        // Drawn last so it sits above the sections. Subtracting 1 from the size keeps the 1px
        // stroke inside the SVG, and pointer-events none lets clicks pass through to the content
        // beneath.
        if (Config.Border)
        {
            builder.OpenElement(7, "rect");
            builder.AddAttribute(8, "x", "0");
            builder.AddAttribute(9, "y", "0");
            builder.AddAttribute(10, "width", Config.Area.Width - 1);
            builder.AddAttribute(11, "height", Config.Area.Height - 1);
            builder.AddAttribute(12, "fill", "transparent");
            builder.AddAttribute(13, "stroke-width", "1");
            builder.AddAttribute(14, "stroke", "gray");
            builder.AddAttribute(15, "style", "pointer-events: none");
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
