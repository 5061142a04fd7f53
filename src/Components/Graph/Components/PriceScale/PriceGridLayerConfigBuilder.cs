/*
 * Builds a PriceGridLayerConfig from a required price scaler and a minimum mark distance that
 * defaults to 5 pixels. Both With methods chain and overwrite earlier values, and Build throws
 * ArgumentNullException if no price scaler was given.
 */
using Workshop.Client.Components.Graph.Config;
using Workshop.Client.Components.Graph.Config.Builder;
using Workshop.Client.Components.Graph.ViewModels;

namespace Workshop.Client.Components.Graph.Components.PriceScale;

public class PriceGridLayerConfigBuilder : LayerConfigBuilder
{
    private IPriceScaler? priceScale;
    private uint minMarkDistance = 5;

    public PriceGridLayerConfigBuilder WithPriceScale(IPriceScaler priceScale)
    {
        this.priceScale = priceScale;
        return this;
    }

    public PriceGridLayerConfigBuilder WithMinMarkDistance(uint pixels)
    {
        this.minMarkDistance = pixels;
        return this;
    }

    public override IChartLayerConfig Build()
    {
        if (priceScale == null)
        {
            throw new ArgumentNullException("Price scale is not provided");
        }
        return new PriceGridLayerConfig(priceScale, minMarkDistance);
    }
}
