using Microsoft.AspNetCore.Components;
using Workshop.Client.Extensions;
using Workshop.Client.Services;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Components.Chart; 

public partial class OrdersPriceScaleLayer : ComponentBase {
	[Parameter, EditorRequired]
	public string Id { get; set; }
	
	[Parameter, EditorRequired]
	public Area Area { get; set; }
	
	[Parameter, EditorRequired]
	public PricePanelProps Props { get; set; }
	
	[Parameter, EditorRequired]
	public IOrdersModel Orders { get; set; }

	/// <summary>
	/// A tag for every order that ChartOrdersLevelLayer draws a line for, in the same colour and
	/// shape as the current price's tag.
	/// </summary>
	private IEnumerable<(Price price, double y, string back, string fore)> GetTags() {
		return Orders.Orders
			.Where(o => o.Status != OrderStatus.Executed)
			.Select(o => (o.Price, Props.Scale(o.Price), o.Type.GetBackColor(o.Status == OrderStatus.Active), o.Type.GetForeColor()));
	}
}
