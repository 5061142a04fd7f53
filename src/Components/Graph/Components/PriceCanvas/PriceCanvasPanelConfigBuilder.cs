/*
 * Extends the panel builder with a time scaler and a price scaler, and builds a
 * PriceCanvasPanelConfig from them, the composed layers and the size. FixedWidth and FluidWidth
 * are overridden so that chained calls keep this builder type and can still reach WithTimeScaler
 * and WithPriceScaler.
 */
using Workshop.Client.Components.Graph.Config.Builder;
using Workshop.Client.Components.Graph.ViewModels;

namespace Workshop.Client.Components.Graph.Components.PriceCanvas;

public class PriceCanvasPanelConfigBuilder : PanelConfigBuilder
{
    private ITimeScaler? timeScaler;
    private IPriceScaler? priceScaler;

    public PriceCanvasPanelConfigBuilder WithTimeScaler(ITimeScaler timeScaler)
    {
        this.timeScaler = timeScaler;
        return this;
    }

    public PriceCanvasPanelConfigBuilder WithPriceScaler(IPriceScaler priceScaler)
    {
        this.priceScaler = priceScaler;
        return this;
    }

    /// <summary>
    /// The cast holds because the base method returns this same builder.
    /// </summary>
    public override PriceCanvasPanelConfigBuilder FixedWidth(int size)
        => (PriceCanvasPanelConfigBuilder)base.FixedWidth(size);

    public override PriceCanvasPanelConfigBuilder FluidWidth(int size)
        => (PriceCanvasPanelConfigBuilder)base.FluidWidth(size);

    /// <summary>
    /// Throws InvalidOperationException if either scaler was never set; the time scaler is checked
    /// first.
    /// </summary>
    public override PriceCanvasPanelConfig Build()
    {
        if (timeScaler == null)
        {
            throw new InvalidOperationException("Time scaler should be specified");
        }
        if (priceScaler == null)
        {
            throw new InvalidOperationException("Price scaler should be specified");
        }
        return new PriceCanvasPanelConfig(timeScaler, priceScaler, Layers, Size);
    }
}
