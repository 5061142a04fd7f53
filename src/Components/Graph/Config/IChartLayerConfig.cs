/*
 * Marks the configs that a panel can hold as layers.
 */
namespace Workshop.Client.Components.Graph.Config;

public interface IChartLayerConfig : IChartElementConfig
{
}
