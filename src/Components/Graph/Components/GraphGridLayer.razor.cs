/*
 * Draws an X across the layer's area as two grey one-pixel lines between opposite corners.
 * OnParametersSet adds nothing beyond the base behaviour.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Workshop.Client.Components.Graph.Config;

namespace Workshop.Client.Components.Graph.Components;

public class GraphGridLayer : ComponentBase
{
    [Parameter]
    public ChartLayerConfig Config { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "line");
        __builder.AddAttribute(1, "x1", Config.Area.X);
        __builder.AddAttribute(2, "y1", Config.Area.Y);
        // Subtracting 1 keeps the end point on the last pixel inside the area: X 0 with Width 100
        // ends at 99, not 100.
        __builder.AddAttribute(3, "x2", Config.Area.X + Config.Area.Width - 1);
        __builder.AddAttribute(4, "y2", Config.Area.Y + Config.Area.Height - 1);
        __builder.AddAttribute(5, "stroke", "grey");
        __builder.AddAttribute(6, "fill", "none");
        __builder.AddAttribute(7, "stroke-width", "1");
        __builder.CloseElement();
        __builder.AddMarkupContent(8, "\r\n");
        __builder.OpenElement(9, "line");
        // x1 and x2 are swapped relative to the first line, so this line runs from the top-right
        // corner to the bottom-left and crosses the first.
        __builder.AddAttribute(10, "x2", Config.Area.X);
        __builder.AddAttribute(11, "y1", Config.Area.Y);
        __builder.AddAttribute(12, "x1", Config.Area.X + Config.Area.Width - 1);
        __builder.AddAttribute(13, "y2", Config.Area.Y + Config.Area.Height - 1);
        __builder.AddAttribute(14, "stroke", "grey");
        __builder.AddAttribute(15, "fill", "none");
        __builder.AddAttribute(16, "stroke-width", "1");
        __builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
    }
}
