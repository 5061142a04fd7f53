/*
 * Renders only a fixed heading; it declares no parameters, so nothing from its panel config
 * reaches it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Workshop.Client.Components.Graph.Components.PriceCanvas;

public class PriceCanvasPanel : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.AddMarkupContent(0, "<h3>PriceCanvasPanel</h3>");
    }
}
