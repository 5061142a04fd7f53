/*
 * Base layer builder whose Build wraps the configured component type in a plain ChartLayerConfig.
 */
namespace Workshop.Client.Components.Graph.Config.Builder;

public class LayerConfigBuilder : AbstractChartConfigBuilder
{
    public virtual IChartLayerConfig Build() => 
        new ChartLayerConfig(ComponentType);
}
