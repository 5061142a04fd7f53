/*
 * A sizable section whose children are sizable panels.
 */
namespace Workshop.Client.Components.Graph.Config;

public interface IChartSectionConfig : IChartLayoutConfig<IChartPanelConfig>, IChartSizableConfig
{
}
