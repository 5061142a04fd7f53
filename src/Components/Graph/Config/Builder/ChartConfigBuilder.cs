/*
 * Collects section callbacks and a border flag, then Build turns them into a ChartConfig that
 * Graph renders unless another component type was set.
 */
namespace Workshop.Client.Components.Graph.Config.Builder;

public class ChartConfigBuilder : AbstractChartConfigBuilder
{
    private readonly List<Action<SectionConfigBuilder>> sections = new();

    private bool border = false;

    public ChartConfigBuilder WithSection(Action<SectionConfigBuilder> section)
    {
        sections.Add(section);
        return this;
    }

    public ChartConfigBuilder WithBorder()
    {
        border = true;
        return this;
    }

    public ChartConfig Build()
    {
        // The query is lazy, but ChartCompositeConfig's constructor lists it, so each callback
        // fills a fresh builder once, at that point.
        var sectionConfigs = sections.Select(section =>
            {
                var builder = new SectionConfigBuilder();
                section.Invoke(builder);
                return builder.Build();
            }
        );

        return new(ComponentTypeOr(typeof(Graph)), sectionConfigs, border);
    }
}
