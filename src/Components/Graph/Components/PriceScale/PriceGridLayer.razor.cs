/*
 * Draws the price scale's ticks. For each mark from Config.PriceScale.GetRanks, it draws a
 * horizontal grey tick at the mark's y, 10 px long for next-rank marks and 5 px otherwise, and
 * labels only the longer ticks with their price.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Workshop.Client.Components.Graph.Components.PriceScale;

public class PriceGridLayer : ComponentBase
{
    [Parameter]
    public PriceGridLayerConfig Config { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        foreach (var (rankedPrice, isOfNextRank, y) in Config.PriceScale.GetRanks(Config.MinMarkDistance))
        {
            if (isOfNextRank)
            {
                __builder.OpenElement(0, "text");
                __builder.AddAttribute(1, "x", "25");
                // SVG text y is the baseline, so adding 3 pulls the 10px label down to sit roughly
                // level with its tick, and the middle anchor centres it 25 px from the left edge.
                __builder.AddAttribute(2, "y", y + 3);
                __builder.AddAttribute(3, "fill", "gray");
                __builder.AddAttribute(4, "font-size", "10px");
                __builder.AddAttribute(5, "text-anchor", "middle");
                __builder.AddContent(6, rankedPrice);
                __builder.CloseElement();
            }
            __builder.OpenElement(7, "line");
            __builder.AddAttribute(8, "x1", "0");
            __builder.AddAttribute(9, "x2", LineLength(isOfNextRank));
            __builder.AddAttribute(10, "y1", y);
            __builder.AddAttribute(11, "y2", y);
            __builder.AddAttribute(12, "stroke", "gray");
            __builder.AddAttribute(13, "stroke-width", "1");
            __builder.CloseElement();
        }
    }

    private uint LineLength(bool isOfNextRank) => isOfNextRank ? 10u : 5u;
}
