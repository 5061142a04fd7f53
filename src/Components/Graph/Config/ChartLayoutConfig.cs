/*
 * Shares a config's main axis among its children. Fixed requests take their exact length, and what
 * is left is split among fluid requests in proportion to their weights. Subclasses choose the
 * axis, the overflow message and how a span along it becomes a child area.
 */
using Workshop.Client.Components.Chart;

namespace Workshop.Client.Components.Graph.Config;

public abstract class ChartLayoutConfig<TChild> : ChartCompositeConfig<TChild>, IChartLayoutConfig<TChild>
    where TChild : IChartSizableConfig
{
    protected ChartLayoutConfig(Type componentType, IEnumerable<TChild> children)
        : base(componentType, children)
    {
    }

    protected abstract string LengthExceedMessage { get; }

    private ICollection<TChild> FixedChildren => Children.Where(s => s.RequiredSize.IsFixed).ToList();

    private ICollection<TChild> FluidChildren => Children.Where(s => !s.RequiredSize.IsFixed).ToList();

    protected abstract Area ProvisionChildArea(int point, int length, Area area);

    protected abstract double MainAxisLength { get; }

    public override void Apply(Area area)
    {
        // Must run first: it stores Area, which MainAxisLength reads, and gives children a
        // full-size area that Layout then replaces.
        base.Apply(area);

        Layout(area);
    }

    private void Layout(Area area)
    {
        var occupiedSize = FixedChildren.Select(s => s.RequiredSize.Value).DefaultIfEmpty().Sum();

        if (occupiedSize > MainAxisLength)
            throw new InvalidOperationException(string.Format(LengthExceedMessage, occupiedSize, MainAxisLength));

        var freeSpace = (int)MainAxisLength - occupiedSize;

        if (freeSpace == 0 && FluidChildren.Count > 0)
            throw new InvalidOperationException("There's no space for fluid areas left");

        var fluidRequestQty = FluidChildren.Select(s => s.RequiredSize.Value).DefaultIfEmpty().Sum();

        // Whole pixels per weight unit. With height 300, fixed 100, and fluid weights 1 and 2,
        // this gives 200 / 3 = 66, so the lengths are 66 and 132 and the last 2 pixels stay empty.
        var multiplier = fluidRequestQty > 0 ? freeSpace / fluidRequestQty : 0;

        var pos = 0;

        foreach (var child in Children)
        {
            var len = child.RequiredSize.Value;

            if (!child.RequiredSize.IsFixed)
                len *= multiplier;

            var childArea = ProvisionChildArea(pos, len, Area);

            child.Apply(childArea);

            // Children are placed in list order, fixed and fluid mixed, each starting where the
            // previous one ended.
            pos += len;
        }
    }
}
