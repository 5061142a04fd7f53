/*
 * Holds the price scaler, time scaler and bar flow model for a candle layer, and passes
 * CandleCanvasLayer to the base constructor as the component type a panel renders.
 */
using Workshop.Client.Components.Graph.Config;
using Workshop.Client.Components.Graph.Models;
using Workshop.Client.Components.Graph.ViewModels;

namespace Workshop.Client.Components.Graph.Components.PriceCanvas.Layers;

public class CandleCanvasLayerConfig : ChartLayerConfig
{
    public IPriceScaler PriceScale { get; }
    public ITimeScaler TimeScale { get; }
    public IBarFlowModel Model { get; }

    public CandleCanvasLayerConfig(
        IPriceScaler priceScale,
        ITimeScaler timeScale,
        IBarFlowModel model) : base(typeof(CandleCanvasLayer))
    {
        PriceScale = priceScale;
        TimeScale = timeScale;
        Model = model;
    }
}
