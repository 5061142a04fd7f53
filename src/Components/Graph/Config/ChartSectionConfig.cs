/*
 * Section config that lays its panels side by side. Width is the shared axis, and each panel gets
 * its x offset and span together with the section's own Y and full height. RequiredSize claims the
 * section's height within ChartConfig.
 */
using Workshop.Client.Components.Chart;
using Workshop.Client.Properties;

namespace Workshop.Client.Components.Graph.Config;

public class ChartSectionConfig : ChartLayoutConfig<IChartPanelConfig>, IChartSectionConfig
{
    public ChartSectionConfig(Type componentType, IEnumerable<IChartPanelConfig> children, SizeRequest requiredSize)
        : base(componentType, children)
    {
        RequiredSize = requiredSize;
    }

    public SizeRequest RequiredSize { get; }

    protected override string LengthExceedMessage => Resources.ChartConfig_FixedWidthExceedLimits;
    
    protected override double MainAxisLength => Area.Width;

    protected override Area ProvisionChildArea(int point, int length, Area area)
        => Area.From(point, area.Y, length, area.Height);
}
