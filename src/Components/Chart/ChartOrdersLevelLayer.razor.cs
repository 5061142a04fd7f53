/*
 * Turns each order of the orders model into a drawable level: whether to show it, its dash style,
 * its y coordinate on the panel's price scale, its line color and whether it is a stop loss. It
 * also builds a triangle path and dash attributes for the marker.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Workshop.Client.Extensions;
using Workshop.Client.Services;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Components.Chart; 

public partial class ChartOrdersLevelLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PricePanelProps Props { get; set; }
	
	[Parameter, EditorRequired]
	public IOrdersModel Orders { get; set; }

	/// <summary>
	/// Draws a small triangle 20 px from the right edge, pointing up for Buy and down otherwise.
	/// </summary>
	private string D(double y, TradeDirection direction) {
		var h = direction == TradeDirection.Buy ? -5 : 5;
		return FormattableString.Invariant($"M{Props.Rect.Width-20} {y} l5 {h}  l5 {-h} Z");
	}

	private Dictionary<string, object> DashAttributes(bool dashed) {
		var attrs = new Dictionary<string, object>();
		if (dashed) {
			attrs.Add("stroke-dasharray", "2 2");
		}

		return attrs;
	}
	
	private IEnumerable<(bool show, bool dashed, Price price, double y, string color, IOrder order, bool isSl)> GetOrders() {
		return Orders.Orders.Select(o => {
			// Executed orders are hidden and Created ones are dashed; only Active ones get the
			// solid color, so any other status is drawn neither dashed nor solid.
			var show = o.Status != OrderStatus.Executed;
			var dashed = o.Status == OrderStatus.Created;
			var solid = o.Status == OrderStatus.Active;
			var y = Props.Scale(o.Price);
			return (show, dashed, o.Price, y, color: o.Type.GetLineColor(solid), order: o,
				isSl: o.Type == OrderType.StopLoss);
		});
	}
}
