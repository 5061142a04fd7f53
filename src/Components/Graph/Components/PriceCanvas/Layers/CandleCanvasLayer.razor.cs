/*
 * Renders a fixed heading, whatever CandleCanvasLayerConfig it is given.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Workshop.Client.Components.Graph.Components.PriceCanvas.Layers;

public class CandleCanvasLayer : ComponentBase
{
    [Parameter]
    public CandleCanvasLayerConfig Config { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.AddMarkupContent(0, "<h3>PriceCanvasLayer</h3>");
    }
}
