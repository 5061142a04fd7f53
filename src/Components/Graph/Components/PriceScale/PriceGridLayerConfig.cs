/*
 * Carries a price scaler and the minimum pixel gap between marks to PriceGridLayer, which is
 * registered through the base constructor as the component type.
 */
using Workshop.Client.Components.Graph.Config;
using Workshop.Client.Components.Graph.Config.Builder;
using Workshop.Client.Components.Graph.ViewModels;
using Workshop.Domain;

namespace Workshop.Client.Components.Graph.Components.PriceScale;

public class PriceGridLayerConfig : ChartLayerConfig
{
    public PriceGridLayerConfig(
        IPriceScaler priceScale,
        uint minMarkDistance) : base(typeof(PriceGridLayer))
    {
        PriceScale = priceScale;
        MinMarkDistance = minMarkDistance;
    }

    public IPriceScaler PriceScale { get; }
    public uint MinMarkDistance { get; }
}
