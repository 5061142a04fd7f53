/*
 * Marks an element config as a layer and adds no behaviour.
 */
namespace Workshop.Client.Components.Graph.Config;

public class ChartLayerConfig : ChartElementConfig, IChartLayerConfig
{
    public ChartLayerConfig(Type componentType) : base(componentType)
    {
    }
}
