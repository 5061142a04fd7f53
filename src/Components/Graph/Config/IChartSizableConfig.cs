/*
 * An element that states the size it needs from its parent layout.
 */
namespace Workshop.Client.Components.Graph.Config;

public interface IChartSizableConfig : IChartElementConfig
{
    SizeRequest RequiredSize { get; }
}
