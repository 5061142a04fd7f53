/*
 * Top-level chart config that stacks its section configs vertically. Height is the axis the layout
 * shares out, each section gets the full width, and Graph reads the border flag.
 */
using Workshop.Client.Components.Chart;
using Workshop.Client.Properties;

namespace Workshop.Client.Components.Graph.Config;

public class ChartConfig : ChartLayoutConfig<IChartSectionConfig>
{
    public ChartConfig(Type componentType, IEnumerable<IChartSectionConfig> children, bool border)
        : base(componentType, children) => Border = border;

    public bool Border { get; set; }

    protected override string LengthExceedMessage => Resources.ChartConfig_FixedHeightExceedLimits;

    protected override double MainAxisLength => Area.Height;

    protected override Area ProvisionChildArea(int point, int length, Area area)
        => Area.From(0, point, area.Width, length);
}
