/*
 * Each chart element names the component to render and the parameters to pass it, and gets its
 * Area through Apply.
 */
using Workshop.Client.Components.Chart;

namespace Workshop.Client.Components.Graph.Config;

public interface IChartElementConfig
{
    Type ComponentType { get; }
    Area Area { get; }
    IDictionary<string, object> ComponentParameters { get; }
    void Apply(Area area);
}
