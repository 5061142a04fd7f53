/*
 * Collects layer composers, in call order, and a size request for a panel, and Build defaults the
 * component type to ChartPanel. Layers is a lazy Select, so each enumeration of it reruns every
 * layer's setup and Build and produces new layer configs.
 */
using Workshop.Client.Components.Graph.Components;

namespace Workshop.Client.Components.Graph.Config.Builder;

public class PanelConfigBuilder : LayerConfigBuilder
{
    private readonly List<IChartLayerConfigComposer> layers = new();

    public PanelConfigBuilder WithLayer<TBuilder>(Action<TBuilder>? setup = null)
        where TBuilder : LayerConfigBuilder, new()
    {
        var composer = new ChartLayerConfigComposer<TBuilder>(setup);
        layers.Add(composer);
        return this;
    }

    public virtual PanelConfigBuilder FixedWidth(int size)
    {
        WithSize(SizeRequest.Fixed(size));
        return this;
    }

    public virtual PanelConfigBuilder FluidWidth(int size)
    {
        WithSize(SizeRequest.Fluid(size));
        return this;
    }

    protected IEnumerable<IChartLayerConfig> Layers => 
        layers.Select(layer => layer.Compose());

    public override IChartLayerConfig Build() => 
        new ChartPanelConfig(ComponentTypeOr(typeof(ChartPanel)), Layers, Size);
}
