/*
 * Collects panel builders with their setup actions, plus a height request, and builds a
 * ChartSectionConfig whose component type defaults to ChartSection. Each WithPanel call creates a
 * fresh, plain PanelConfigBuilder for its setup.
 */
using Workshop.Client.Components.Graph.Components;

namespace Workshop.Client.Components.Graph.Config.Builder;

public class SectionConfigBuilder : AbstractChartConfigBuilder
{
    private readonly List<(PanelConfigBuilder, Action<PanelConfigBuilder>?)> panels = new();

    public SectionConfigBuilder OfFixedHeight(int size)
    {
        WithSize(SizeRequest.Fixed(size));
        return this;
    }

    public SectionConfigBuilder OfFluidHeight(int size)
    {
        WithSize(SizeRequest.Fluid(size));
        return this;
    }

    public SectionConfigBuilder WithPanel(Action<PanelConfigBuilder> panel)
    {
        panels.Add((new PanelConfigBuilder(), panel));
        return this;
    }

    public IChartSectionConfig Build()
    {
        // This Select is lazy, so each panel's setup and Build run only when the section config
        // enumerates the panels, and run again on every later enumeration.
        var layers = panels
            .Select(layer =>
            {
                layer.Item2?.Invoke(layer.Item1);
                return (IChartPanelConfig)layer.Item1.Build();
            });
        return new ChartSectionConfig(ComponentTypeOr(typeof(ChartSection)), layers, Size);
    }
}
