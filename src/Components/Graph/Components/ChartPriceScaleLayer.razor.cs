/*
 * Renders only a fixed heading; it takes no parameters and draws nothing else.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Workshop.Client.Components.Graph.Components;

public class ChartPriceScaleLayer : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.AddMarkupContent(0, "<h3>ChartPriceScaleLayer</h3>");
    }
}
