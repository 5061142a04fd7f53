/*
 * Draws the take-profit row for one position: a TakeProfitSegment per order numbered from 1, a
 * spacer cell between neighbours, and a last cell holding an add button. It subscribes to the game
 * service when initialised and re-renders on each notification, so changes made elsewhere show up;
 * Dispose drops the subscription.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Workshop.Client.Services;
using Workshop.Domain.Trading;

namespace Workshop.Client.Features.Home;

public class TakeProfitFormLine : ComponentBase, IDisposable
{
    [Parameter, EditorRequired]
    public IPosition Position { get; set; } = default!;

    [Inject] private IEmulationGameService game { get; set; } = default!;

    /// <summary>
    /// The add button needs at least one existing order and some volume still untaken.
    /// </summary>
    private bool CanAddOrder => Position.TakeProfitOrders.Count > 0 && Position.VolumeToTake != (Volume)0u;

    private void AddOrder()
        => Position.AddTakeProfitOrder(game.GetClosestTakeProfitPrice(Position.Direction), Position.VolumeToTake);

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Paired with Unsubscribe in Dispose, which must pass the same OnChange handler.
        game.Subscribe(OnChange);
    }

    private void OnChange() => StateHasChanged();

    public void Dispose() => game.Unsubscribe(OnChange);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Index 0 becomes sequence number 1 for the segment's label.
        foreach (var (number, order) in Position.TakeProfitOrders.Select((o, i) => ((uint)i + 1, o)))
        {
            builder.OpenComponent<TakeProfitSegment>(0);
            builder.AddAttribute(1, "Order", order);
            builder.AddAttribute(2, "OrderSequenceNumber", number);
            builder.CloseComponent();

            if (order != Position.TakeProfitOrders.Last())
            {
                builder.OpenComponent<MudItem>(3);
                builder.AddAttribute(4, "xs", 1);
                builder.CloseComponent();
            }
        }

        builder.OpenComponent<MudItem>(5);
        builder.AddAttribute(6, "xs", 1);
        builder.AddAttribute(7, "Class", "pa-0 pt-4");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
        {
            // The cell is rendered even when empty, keeping the grid columns in place.
            if (CanAddOrder)
            {
                content.OpenComponent<MudTooltip>(9);
                content.AddAttribute(10, "Text", "Добавить тейк профит");
                content.AddAttribute(11, "Color", Color.Primary);
                content.AddAttribute(12, "Placement", Placement.Right);
                content.AddAttribute(13, "Delay", 500.0);
                content.AddAttribute(14, "Duration", 1000.0);
                content.AddAttribute(15, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudIconButton>(16);
                    tooltip.AddAttribute(17, "Icon", Icons.Material.Outlined.AddCircleOutline);
                    tooltip.AddAttribute(18, "Size", Size.Medium);
                    tooltip.AddAttribute(19, "Variant", Variant.Text);
                    tooltip.AddAttribute(20, "Color", Color.Primary);
                    // Created with this component as receiver, so Blazor re-renders it after the
                    // click.
                    tooltip.AddAttribute(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddOrder));
                    tooltip.CloseComponent();
                }));
                content.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
