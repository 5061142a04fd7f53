/*
 * Panel config that passes PriceCanvasPanel as the component type, together with the layer configs
 * and size request, to the base, and adds a time scaler and a price scaler.
 */
using Workshop.Client.Components.Graph.Config;
using Workshop.Client.Components.Graph.Config.Builder;
using Workshop.Client.Components.Graph.ViewModels;

namespace Workshop.Client.Components.Graph.Components.PriceCanvas;

public class PriceCanvasPanelConfig : ChartPanelConfig
{
    public PriceCanvasPanelConfig(
        ITimeScaler timeScaler,
        IPriceScaler priceScaler,
        IEnumerable<IChartLayerConfig> layers,
        SizeRequest requiredSize) : base(typeof(PriceCanvasPanel), layers, requiredSize)
    {
        TimeScaler = timeScaler;
        PriceScaler = priceScaler;
    }

    public ITimeScaler TimeScaler { get; }
    public IPriceScaler PriceScaler { get; }
}
