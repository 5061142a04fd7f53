/*
 * A sizable panel whose children are layers.
 */
namespace Workshop.Client.Components.Graph.Config;

public interface IChartPanelConfig : IChartCompositeConfig<IChartLayerConfig>, IChartSizableConfig
{
}
