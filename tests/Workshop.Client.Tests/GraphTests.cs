/*
 * Builds a chart config of two sections with the fluent builders, applies it to a 600 × 400 area
 * and checks the areas it gives out. It also checks the errors for lengths that do not fit and
 * what Graph renders from the config.
 */
using Workshop.Client.Components.Chart;
using Workshop.Client.Components.Graph;
using Workshop.Client.Components.Graph.Components;
using Workshop.Client.Components.Graph.Components.PriceScale;
using Workshop.Client.Components.Graph.Config;
using Workshop.Client.Components.Graph.Config.Builder;
using Workshop.Client.Components.Graph.ViewModels;
using Workshop.Domain;

namespace Workshop.Client.Tests;

public class GraphTests : BunitContext
{
    /// <summary>
    /// A caller's own layer builder, as PriceGridLayerConfigBuilder is one.
    /// </summary>
    public class GridLayerBuilder : LayerConfigBuilder
    {
        /// <summary>
        /// A layer builder only has to name the component that its layer renders.
        /// </summary>
        public GridLayerBuilder() => WithComponentType<GraphGridLayer>();
    }

    static ChartConfig Config(int fixedHeight, int fixedWidth, IPriceScaler? scaler = null)
    {
        // The top section has a fixed height and one grid panel. The bottom section is fluid with
        // weight 1 and is split into a fixed-width price-scale panel and a fluid grid panel.
        // WithBorder adds the direct rect that the render test counts.
        var config = new ChartConfigBuilder()
            .WithSection(section => section.OfFixedHeight(fixedHeight).WithPanel(panel => panel.WithLayer<GridLayerBuilder>()))
            .WithSection(section => section.OfFluidHeight(1)
                .WithPanel(panel => panel.FixedWidth(fixedWidth).WithLayer<PriceGridLayerConfigBuilder>(layer => layer.WithPriceScale(scaler ?? new PriceScaler())))
                .WithPanel(panel => panel.FluidWidth(1).WithLayer<GridLayerBuilder>()))
            .WithBorder()
            .Build();
        // Areas are assigned by Apply; a length that does not fit throws here, before the test
        // reads any area.
        config.Apply(Area.From(0, 0, 600, 400));
        return config;
    }

    [Fact]
    public void FixedChildrenTakeTheirLengthAndFluidOnesTheRest()
    {
        var config = Config(100, 70);

        // The fluid section takes 400 − 100 = 300 of the height, starting at y 100.
        Assert.Equal(new[] { Area.From(0, 0, 600, 100), Area.From(0, 100, 600, 300) }, config.Children.Select(s => s.Area));
        var panels = config.Children.Last().Children;
        // The fixed panel takes 70 of the width, and the fluid one takes 600 − 70 = 530 from x 70.
        Assert.Equal(new[] { Area.From(0, 100, 70, 300), Area.From(70, 100, 530, 300) }, panels.Select(p => p.Area));
        // Layer areas are relative to their panel, so both start at 0, 0.
        Assert.Equal(new[] { Area.From(0, 0, 70, 300), Area.From(0, 0, 530, 300) }, panels.Select(p => p.Children.Single().Area));
    }

    [Fact]
    public void LengthsPastTheAreaThrowWithTheResourceText()
    {
        // A fixed height of 500 is more than the 400 available; the message is the resource text
        // as it stands.
        var height = Assert.Throws<InvalidOperationException>(() => Config(500, 70));
        Assert.Equal("WARNING: You can't set height to a value < 200 or > 800 pixels.The height value was set to nearest limit value 500px!", height.Message);

        var width = Assert.Throws<InvalidOperationException>(() => Config(100, 700));
        Assert.Equal("WARNING: You can set width to a value 300 < width < 700 width pixels.The width value was set to nearest limit value 600px!", width.Message);

        // A fixed height equal to the whole 400 leaves 0 for the fluid section and also throws.
        Assert.Throws<InvalidOperationException>(() => Config(400, 70));
    }

    [Fact]
    public void GraphRendersPanelsWithTheirLayersInOneSvg()
    {
        // A price range of 100 to 200 over 300 pixels.
        var scaler = new PriceScaler();
        scaler.UpdatePriceRange(Price.From(100), Price.From(200));
        scaler.UpdateHeight(300);

        var graph = Render<Graph>(p => p.Add(g => g.Config, Config(100, 70, scaler)));

        var svg = graph.Find("svg");
        // One nested svg per panel: one in the top section and two in the bottom one.
        Assert.Equal(3, svg.QuerySelectorAll(":scope > svg").Length);
        Assert.Equal(4, svg.QuerySelectorAll("svg line[stroke=grey]").Length);
        var labels = svg.QuerySelectorAll("svg text").Select(t => t.TextContent).ToList();
        // The labels run 100, 110, … 200, since Range(10, 11) gives 10 to 20 and each is
        // multiplied by 10.
        Assert.Equal(Enumerable.Range(10, 11).Select(v => (v * 10).ToString()), labels);
        Assert.Equal(21 + 4, svg.QuerySelectorAll("svg line").Length);
        // The single direct rect is the border added by WithBorder.
        Assert.Single(svg.QuerySelectorAll(":scope > rect"));
    }
}
