/*
 * Base for configs that own child element configs. Applying an area stores it, then gives each
 * child the same width and height at origin 0,0, so child areas are relative to this one.
 */
using Workshop.Client.Components.Chart;

namespace Workshop.Client.Components.Graph.Config;

public abstract class ChartCompositeConfig<TChild> : ChartLayerConfig, IChartCompositeConfig<TChild>
    where TChild : IChartElementConfig
{
    public ICollection<TChild> Children { get; }

    public ChartCompositeConfig(Type componentType, IEnumerable<TChild> children)
        : base(componentType) => Children = children.ToList();

    public override void Apply(Area area)
    {
        base.Apply(area);

        foreach (var child in Children)
            child.Apply(Area.From(0, 0, area.Width, area.Height));
    }
}
