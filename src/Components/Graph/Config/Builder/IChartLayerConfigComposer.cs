/*
 * Builds one layer config, the kind of child a panel holds.
 */
namespace Workshop.Client.Components.Graph.Config.Builder;

public interface IChartLayerConfigComposer
{
    IChartLayerConfig Compose();
}
