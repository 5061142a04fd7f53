/*
 * Leaf config holding a component type, the area it was last given, and the parameters passed to
 * that component when it is rendered.
 */
using Workshop.Client.Components.Chart;

namespace Workshop.Client.Components.Graph.Config;

public class ChartElementConfig : IChartElementConfig
{
    public Type ComponentType { get; }

    public Area Area { get; private set; }

    public IDictionary<string, object> ComponentParameters { get; } = new Dictionary<string, object>();

    public ChartElementConfig(Type componentType)
    {
        ComponentType = componentType;
        // Registers itself under "Config", so the rendered component receives this config as a
        // parameter.
        ComponentParameters.Add("Config", this);
    }

    public virtual void Apply(Area area) => Area = area;
}
