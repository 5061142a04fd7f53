/*
 * Lays out a price chart as a panel on the left and a fixed 70 px price scale on the right.
 * OnInitialized sizes both from Props, builds their props objects and subscribes ModelHasChanged
 * to the orders model; Dispose removes that subscription. ModelHasChanged moves the time window
 * first, then recomputes the price range from the price panel, then rerenders, so the range is
 * read after the window has moved.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Workshop.Client.Services;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Components.Chart;

public partial class Chart : ComponentBase, IDisposable {
	[Parameter]
	public Timestamp Start { get; set; } = Timestamp.From(0);

	[Parameter]
	public bool InAppendTrackMode { get; set; } = true;
	
	[Parameter]
	public uint FreeBars { get; set; } = 10;

	private uint pos = 0;
	private const uint priceScaleWidth = 70;
	private double width;
	private double height;
	
	private Area chartArea;
	private Area priceScaleArea;
	private ElementReference graphicsElement;
	
	
	private PriceScalePanelProps priceScaleProps;
    private PricePanelProps pricePanelProps;
    
    [Parameter, EditorRequired]
    public ChartProps Props { get; set; }

    [Parameter, EditorRequired]
    public string Name { get; set; }

    [Parameter]
    public uint Padding { get; set; }

	public void ModelHasChanged() {
		UpdateTimeRange();
		UpdatePriceRange();
		StateHasChanged();
	}

	public void Clear() {
		Start = Timestamp.From(0);
		ModelHasChanged();
	}
	
	private void UpdateTimeRange() {
		if (InAppendTrackMode) {
			var lastBar = Props.BarsModel.LastBar;
			if (lastBar != null) {
				var lastTimestamp = lastBar.Timestamp;
				var lastBarSlot = Props.MaxBars - FreeBars;
				// Nothing happens until the last bar reaches that slot, so a chart scrolled
				// back is left alone until new bars catch up.
				if (lastTimestamp >= Start + lastBarSlot * Props.BarsModel.StampsPerBar) {
					// Example: Start 0, MaxBars 100, FreeBars 10 and StampsPerBar 60 give slot 90
					// and a threshold of 5400. A last bar at 5460 gives need 60, so Start becomes
					// 60 and the last bar sits at slot 90 of 100.
					var need = lastTimestamp - (Start + lastBarSlot * Props.BarsModel.StampsPerBar);
					Start += (uint)need;
				}
				Props.UpdateTimeRange(Start, Props.MaxBars);
				pricePanelProps.UpdateTimeRange(Start, Props.MaxBars);
			}
		}
	}

	private void UpdatePriceRange() {
		var (low, high) = pricePanelProps.GetPriceRange(Padding);
		(low, high) = Props.OrdersModel.TryExtendPriceRange(low, high, Padding);
		priceScaleProps.UpdatePriceRange(low, high);
		pricePanelProps.UpdatePriceRange(low, high);
	}
	protected override void OnInitialized() {
		base.OnInitialized();
		Props.OrdersModel.Subscribe(ModelHasChanged);
		width = Props.Width;
		height = Props.Height;
		chartArea = Area.From(0, 0, width - priceScaleWidth, height);
		priceScaleArea = Area.From(width - priceScaleWidth, 0, priceScaleWidth, height);
		var (low, high) = Props.GetPriceRange(Padding);
		priceScaleProps = new(priceScaleArea.Rect, low, high, Props.MinPriceMarkDistance);

		pricePanelProps = new(chartArea.Rect, low, high, Start, Props.MaxBars, Props.BarsModel, Props.MinPriceMarkDistance);
	}

	protected override async Task OnAfterRenderAsync(bool firstRender) {
	}

	public void Dispose() => Props.OrdersModel.Unsubscribe(ModelHasChanged);
}
