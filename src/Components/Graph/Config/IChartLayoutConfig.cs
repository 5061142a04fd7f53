/*
 * A composite whose children are sizable, so it can share space among them.
 */
namespace Workshop.Client.Components.Graph.Config;

public interface IChartLayoutConfig<TChild> : IChartCompositeConfig<TChild>
    where TChild : IChartSizableConfig
{
}
