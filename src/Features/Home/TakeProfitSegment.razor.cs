/*
 * Edits one take-profit order in three grid cells: a remove button, a numeric price field and a
 * volume list. The inputs bind to local price and volume values seeded from the order when the
 * component starts. Every change goes through a property setter that stores the value and at once
 * adjusts the order, with no separate save step. Once the order is executed, the remove button
 * disappears and both inputs are disabled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Features.Home;

public class TakeProfitSegment : ComponentBase
{
    [Parameter, EditorRequired]
    public IOrder Order { get; set; } = default!;

    [Parameter, EditorRequired]
    public uint OrderSequenceNumber { get; set; }

    /// <summary>
    /// Read from the order only in OnInitialized, so later changes to the order made elsewhere
    /// don't reach these fields.
    /// </summary>
    private uint price;

    private uint volume;

    private bool HasBeenExecuted => Order.Status == OrderStatus.Executed;

    public IEnumerable<uint> Volumes
    {
        get
        {
            // The order's own volume is added back so it can keep or grow its share: 3 left to
            // take plus 2 held gives Max(5, 2) = 5, so options run from 1 to 5. Max keeps the
            // current volume listed.
            var maxVolume = Volume.Max(Order.Position.VolumeToTake + Order.Volume, Order.Volume);
            return Enumerable.Range(1, (int)maxVolume.Amount).Select(v => (uint)v);
        }
    }

    public uint OrderPrice
    {
        get => price;
        set
        {
            price = value;
            // Prices are whole numbers only: the field is a uint, and Price.From gets 0 as its
            // second argument.
            Order.AdjustPrice(Price.From(price, 0));
        }
    }

    public uint OrderVolume
    {
        get => volume;
        set
        {
            volume = value;
            Order.AdjustVolume(Volume.From(volume));
        }
    }

    private void Reject() => Order.Reject();

    protected override void OnInitialized()
    {
        base.OnInitialized();
        price = Order.Price.Value;
        volume = Order.Volume.Amount;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 1);
        builder.AddAttribute(2, "Class", "pa-0 pt-4");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            // The cell stays even without the button, so the columns line up across segments.
            if (!HasBeenExecuted)
            {
                content.OpenComponent<MudTooltip>(4);
                content.AddAttribute(5, "Text", "Удалить тейк профит");
                content.AddAttribute(6, "Color", Color.Primary);
                content.AddAttribute(7, "Placement", Placement.Right);
                content.AddAttribute(8, "Delay", 500.0);
                content.AddAttribute(9, "Duration", 1000.0);
                content.AddAttribute(10, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudIconButton>(11);
                    tooltip.AddAttribute(12, "Icon", Icons.Material.Outlined.RemoveCircleOutline);
                    tooltip.AddAttribute(13, "Size", Size.Medium);
                    tooltip.AddAttribute(14, "Variant", Variant.Text);
                    tooltip.AddAttribute(15, "Color", Color.Primary);
                    tooltip.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Reject));
                    tooltip.CloseComponent();
                }));
                content.CloseComponent();
            }
        }));
        builder.CloseComponent();
        // Newline text between cells, as Razor would emit between the markup elements.
        builder.AddMarkupContent(17, "\r\n");

        builder.OpenComponent<MudItem>(18);
        builder.AddAttribute(19, "xs", 2);
        builder.AddAttribute(20, "Class", "pa-1 px-3");
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudNumericField<uint>>(22);
            content.AddAttribute(23, "Label", $"Профит {OrderSequenceNumber}");
            content.AddAttribute(24, "Variant", Variant.Text);
            content.AddAttribute(25, "Disabled", HasBeenExecuted);
            content.AddAttribute(26, "Value", OrderPrice);
            // Two-way binding: the new value goes through OrderPrice, which stores it and adjusts
            // the order, and this receiver re-renders afterwards.
            content.AddAttribute(27, "ValueChanged", EventCallback.Factory.Create<uint>(this, value => OrderPrice = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(28, "\r\n");

        builder.OpenComponent<MudItem>(29);
        builder.AddAttribute(30, "xs", 2);
        builder.AddAttribute(31, "Class", "pa-1 px-3");
        builder.AddAttribute(32, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudSelect<uint>>(33);
            content.AddAttribute(34, "Label", "Объем");
            content.AddAttribute(35, "HelperText", "контрактов");
            content.AddAttribute(36, "Underline", true);
            content.AddAttribute(37, "Disabled", HasBeenExecuted);
            content.AddAttribute(38, "Dense", true);
            // Clearing is turned off, so the select keeps one of the listed volumes.
            content.AddAttribute(39, "Clearable", false);
            content.AddAttribute(40, "Required", true);
            content.AddAttribute(41, "Value", OrderVolume);
            content.AddAttribute(42, "ValueChanged", EventCallback.Factory.Create<uint>(this, value => OrderVolume = value));
            content.AddAttribute(43, "ChildContent", (RenderFragment)(items =>
            {
                // Rebuilt from Volumes on each render, so the choices follow the position's
                // current remaining volume.
                foreach (var v in Volumes)
                {
                    items.OpenComponent<MudSelectItem<uint>>(44);
                    items.AddAttribute(45, "Value", v);
                    items.CloseComponent();
                }
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
