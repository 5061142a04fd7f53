/*
 * A panel is sized by its section and gives each of its layers the whole panel area, so the layers
 * overlap.
 */
namespace Workshop.Client.Components.Graph.Config;

public class ChartPanelConfig : ChartCompositeConfig<IChartLayerConfig>, IChartPanelConfig
{
    public ChartPanelConfig(Type componentType, IEnumerable<IChartLayerConfig> layers, SizeRequest requiredSize)
        : base(componentType, layers)
    {
        RequiredSize = requiredSize;
    }

    public SizeRequest RequiredSize { get; }
}
