/*
 * Defers building a layer config. It holds a builder, newly created unless one is passed in, plus
 * an optional setup action.
 */
namespace Workshop.Client.Components.Graph.Config.Builder;

internal class ChartLayerConfigComposer<TLayerBuilder> : IChartLayerConfigComposer
    where TLayerBuilder : LayerConfigBuilder, new()
{
    private readonly Action<TLayerBuilder>? setup;
    private readonly TLayerBuilder builder;

    public ChartLayerConfigComposer(Action<TLayerBuilder>? setup, TLayerBuilder? builder = null)
    {
        this.setup = setup;
        this.builder = builder ?? new TLayerBuilder();
    }

    public IChartLayerConfig Compose()
    {
        // The setup runs on every Compose call and acts on the same builder instance each time.
        setup?.Invoke(builder);
        return builder.Build();
    }
}
