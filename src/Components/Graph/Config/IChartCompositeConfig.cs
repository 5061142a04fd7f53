/*
 * A layer config that holds child element configs of one type.
 */
namespace Workshop.Client.Components.Graph.Config;

public interface IChartCompositeConfig<TChild> : IChartLayerConfig
    where TChild : IChartElementConfig
{
    ICollection<TChild> Children { get; }
}
