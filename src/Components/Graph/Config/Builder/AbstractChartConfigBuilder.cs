/*
 * Derived builders set a component type and a size through chained protected calls, each returning
 * the same builder. Reads fall back: with no size set the result is a fluid weight of 1, and with
 * no type set the caller's default is used, or ComponentType throws.
 */
namespace Workshop.Client.Components.Graph.Config.Builder;

public class AbstractChartConfigBuilder
{
    private Type? componentType = null;

    private SizeRequest? size = null;

    protected AbstractChartConfigBuilder WithComponentType(Type componentType)
    {
        this.componentType = componentType;
        return this;
    }

    protected AbstractChartConfigBuilder WithComponentType<TComponent>() => WithComponentType(typeof(TComponent));

    protected AbstractChartConfigBuilder WithSize(SizeRequest size)
    {
        this.size = size;
        return this;
    }

    protected Type ComponentTypeOr(Type defaultType) => componentType ?? defaultType;

    protected Type ComponentType => componentType ?? throw new ArgumentNullException(nameof(componentType));

    protected SizeRequest Size => size ?? SizeRequest.Fluid(1);
}
