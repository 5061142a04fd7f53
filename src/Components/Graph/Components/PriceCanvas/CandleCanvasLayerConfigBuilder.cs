/*
 * Collects a price scaler, a time scaler and a bar flow model through chainable With methods, each
 * of which overwrites any earlier value. Build turns them into a CandleCanvasLayerConfig. It
 * checks them in the order price scale, time scale, model, and throws ArgumentNullException for
 * the first one still unset.
 */
using Workshop.Client.Components.Graph.Components.PriceCanvas.Layers;
using Workshop.Client.Components.Graph.Config;
using Workshop.Client.Components.Graph.Config.Builder;
using Workshop.Client.Components.Graph.Models;
using Workshop.Client.Components.Graph.ViewModels;
using Workshop.Domain;

namespace Workshop.Client.Components.Graph.Components.PriceCanvas;

public class CandleCanvasLayerConfigBuilder : LayerConfigBuilder
{
    private IPriceScaler? priceScale;
    private ITimeScaler? timeScale;
    private IBarFlowModel? model;

    public CandleCanvasLayerConfigBuilder WithPriceScale(IPriceScaler priceScale)
    {
        this.priceScale = priceScale;
        return this;
    }

    public CandleCanvasLayerConfigBuilder WithTimeScale(ITimeScaler timeScale)
    {
        this.timeScale = timeScale;
        return this;
    }

    public CandleCanvasLayerConfigBuilder WithModel(IBarFlowModel model)
    {
        this.model = model;
        return this;
    }

    public override IChartLayerConfig Build()
    {
        if (priceScale == null)
        {
            throw new ArgumentNullException("Price scale is not provided");
        }
        if (timeScale == null)
        {
            throw new ArgumentNullException("Time scale is not provided");
        }
        if (model == null)
        {
            throw new ArgumentNullException("Model is not provided");
        }
        // Each Build call creates a new config from the values held at that moment.
        return new CandleCanvasLayerConfig(priceScale, timeScale, model);
    }
}
