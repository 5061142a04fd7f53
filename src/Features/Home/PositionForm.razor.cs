/*
 * Renders one editable row for a trading position as a MudBlazor grid: a direction arrow, open
 * price, volume selector, a button to add a take-profit order, a stop-loss toggle with its price,
 * a read-only risk figure, then a TakeProfitFormLine and a divider. The inputs read and write a
 * PositionViewModel, which OnParametersSet rebuilds from the Position parameter and the injected
 * emulation game service. Adding a take-profit order and selecting the row on mouse down go
 * straight to Position and the game service instead. Position must be set before the first render,
 * because both OnParametersSet and the render code use it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Workshop.Client.Services;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Features.Home;
public class PositionForm : ComponentBase
{
    /// <summary>
    /// Holds the values the inputs bind to. It is replaced on every OnParametersSet, so edits kept
    /// only here are dropped whenever parameters are set again. Blazor runs OnParametersSet before
    /// the first render, so this is already assigned when BuildRenderTree reads it.
    /// </summary>
    private PositionViewModel model;

    /// <summary>
    /// Each integer passed to Open/Add calls is a fixed sequence number that Blazor uses to match
    /// render frames between renders. A given call site must keep its number, and numbers must not
    /// be reused within one parent, or diffing degrades.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudGrid>(0);
        // Child-content fragments run when MudGrid or MudItem renders its content, not at this
        // point, so model and Position are read at that later moment.
        RenderFragment gridContent = delegate(RenderTreeBuilder __builder2)
        {
            __builder2.OpenComponent<MudItem>(5);
            RenderFragment iconContent = delegate(RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<MudIcon>(9);
                // Buy shows a dark green upward arrow; any other direction shows a dark red
                // downward arrow, as chosen by GetDirectionIcon and GetDirectionColor.
                __builder3.AddAttribute(10, "Icon", GetDirectionIcon(Position));
                __builder3.AddAttribute(11, "Style", "color: " + GetDirectionColor(Position));
                __builder3.AddAttribute(12, "Size", Size.Medium);
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(6, "xs", 1);
            __builder2.AddAttribute(7, "Class", "pt-5 pl-4");
            __builder2.AddAttribute(8, "ChildContent", iconContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(13, "\r\n    ");
            __builder2.OpenComponent<MudItem>(14);
            RenderFragment openPriceContent = delegate(RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<MudNumericField<uint>>(18);
                // The open price can be edited only while Position.Pending is true; once the
                // position is no longer pending, the field is disabled.
                __builder3.AddAttribute(19, "Disabled", !Position.Pending);
                __builder3.AddAttribute(20, "Label", "Открытие");
                __builder3.AddAttribute(21, "Variant", Variant.Text);
                __builder3.AddAttribute(22, "Value", model.OpenPrice);
                // Two-way binding: the callback writes into model, and creating it with this as
                // receiver makes this component re-render after each change.
                __builder3.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<uint>(this, value => model.OpenPrice = value));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(15, "xs", 2);
            __builder2.AddAttribute(16, "Class", "pa-1 px-3");
            __builder2.AddAttribute(17, "ChildContent", openPriceContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(24, "\r\n    ");
            __builder2.OpenComponent<MudItem>(25);
            RenderFragment volumeContent = delegate(RenderTreeBuilder __builder3)
            {
                // Volume is locked in two separate ways: Disabled follows Position.Pending, and
                // ReadOnly follows model.UnableToChangeVolume.
                __builder3.OpenComponent<MudSelect<uint>>(29);
                __builder3.AddAttribute(30, "Disabled", !Position.Pending);
                __builder3.AddAttribute(31, "Label", "Объем");
                __builder3.AddAttribute(32, "HelperText", "контрактов");
                __builder3.AddAttribute(33, "Underline", true);
                __builder3.AddAttribute(34, "Dense", true);
                __builder3.AddAttribute(35, "Clearable", false);
                __builder3.AddAttribute(36, "Required", true);
                __builder3.AddAttribute(37, "ReadOnly", model.UnableToChangeVolume);
                __builder3.AddAttribute(38, "Value", model.TotalVolume);
                __builder3.AddAttribute(39, "ValueChanged", EventCallback.Factory.Create<uint>(this, value => model.TotalVolume = value));
                __builder3.AddAttribute(40, "ChildContent", (RenderFragment)((__builder4) => {
                    // Options are rebuilt from model.Volumes on each render; if the sequence is
                    // empty, the select has no choices.
                    foreach (var volume in model.Volumes)
                    {
                        __builder4.OpenComponent<MudSelectItem<uint>>(41);
                        __builder4.AddAttribute(42, "Value", volume);
                        __builder4.CloseComponent();
                    }
                }));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(26, "xs", 2);
            __builder2.AddAttribute(27, "Class", "pa-1 px-3");
            __builder2.AddAttribute(28, "ChildContent", volumeContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(43, "\r\n    ");
            __builder2.OpenComponent<MudItem>(44);
            RenderFragment takeProfitContent = delegate(RenderTreeBuilder __builder3)
            {
                // The add button appears only while the position has no take-profit orders. After
                // AddTakeProfitOrder adds one, CanAddOrder becomes false and the button disappears
                // on the next render.
                if (CanAddOrder)
                {
                    __builder3.OpenComponent<MudTooltip>(48);
                    __builder3.AddAttribute(49, "Text", "Добавить тейк профит");
                    __builder3.AddAttribute(50, "Color", Color.Primary);
                    __builder3.AddAttribute(51, "Placement", Placement.Right);
                    // Delay and Duration are in milliseconds, so the hint appears after half a
                    // second and is shown for one second.
                    __builder3.AddAttribute(52, "Delay", 500.0);
                    __builder3.AddAttribute(53, "Duration", 1000.0);
                    __builder3.AddAttribute(54, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudIconButton>(55);
                        __builder4.AddAttribute(56, "Icon", Icons.Material.Outlined.AddCircleOutline);
                        __builder4.AddAttribute(57, "Size", Size.Medium);
                        __builder4.AddAttribute(58, "Variant", Variant.Text);
                        __builder4.AddAttribute(59, "Color", Color.Primary);
                        // Clicking the button calls AddTakeProfitOrder. The grid's mousedown
                        // handler runs before this click, so the row is already selected when the
                        // order is added.
                        __builder4.AddAttribute(60, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddTakeProfitOrder));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }
            }
            ;
            __builder2.AddAttribute(45, "xs", 2);
            __builder2.AddAttribute(46, "Class", "pt-4");
            __builder2.AddAttribute(47, "ChildContent", takeProfitContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(61, "\r\n    ");
            __builder2.OpenComponent<MudItem>(62);
            RenderFragment stopLossToggleContent = delegate(RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<MudTooltip>(66);
                __builder3.AddAttribute(67, "Text", "Поставить/снять стоп-лосс");
                __builder3.AddAttribute(68, "Color", Color.Primary);
                __builder3.AddAttribute(69, "Placement", Placement.Right);
                __builder3.AddAttribute(70, "Delay", 500.0);
                __builder3.AddAttribute(71, "Duration", 1000.0);
                __builder3.AddAttribute(72, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.OpenComponent<MudCheckBox<bool>>(73);
                    __builder4.AddAttribute(74, "Class", "");
                    __builder4.AddAttribute(75, "Size", Size.Small);
                    __builder4.AddAttribute(76, "Color", Color.Primary);
                    __builder4.AddAttribute(77, "Value", model.StopLossEnabled);
                    // Toggling writes model.StopLossEnabled. The stop price and risk fields below
                    // are enabled or disabled through model.StopLossDisabled.
                    __builder4.AddAttribute(78, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => model.StopLossEnabled = value));
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(63, "xs", 1);
            __builder2.AddAttribute(64, "Class", "pt-5");
            __builder2.AddAttribute(65, "ChildContent", stopLossToggleContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(79, "\r\n    ");
            __builder2.OpenComponent<MudItem>(80);
            RenderFragment stopLossPriceContent = delegate(RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<MudNumericField<uint?>>(84);
                // While the stop loss is off, the price is both disabled and read-only, so its
                // value cannot change.
                __builder3.AddAttribute(85, "Disabled", model.StopLossDisabled);
                __builder3.AddAttribute(86, "ReadOnly", model.StopLossDisabled);
                __builder3.AddAttribute(87, "Label", "Стоп");
                __builder3.AddAttribute(88, "Variant", Variant.Text);
                __builder3.AddAttribute(89, "Adornment", Adornment.Start);
                __builder3.AddAttribute(90, "AdornmentText", "");
                __builder3.AddAttribute(91, "Value", model.StopLossPrice);
                __builder3.AddAttribute(92, "ValueChanged", EventCallback.Factory.Create<uint?>(this, value => model.StopLossPrice = value));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(81, "xs", 2);
            __builder2.AddAttribute(82, "Class", "pa-1 px-3");
            __builder2.AddAttribute(83, "ChildContent", stopLossPriceContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(93, "\r\n    ");
            __builder2.OpenComponent<MudItem>(94);
            RenderFragment riskContent = delegate(RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<MudNumericField<decimal?>>(98);
                __builder3.AddAttribute(99, "Disabled", model.StopLossDisabled);
                // Risk is always read-only, so its ValueChanged callback is not reached by typing.
                // The figure shown is the value the view model supplies, with a euro sign.
                __builder3.AddAttribute(100, "ReadOnly", true);
                __builder3.AddAttribute(101, "Label", "Риск");
                __builder3.AddAttribute(102, "Variant", Variant.Text);
                __builder3.AddAttribute(103, "HideSpinButtons", true);
                __builder3.AddAttribute(104, "Adornment", Adornment.Start);
                __builder3.AddAttribute(105, "AdornmentText", "€");
                __builder3.AddAttribute(106, "Underline", true);
                __builder3.AddAttribute(107, "Value", model.Risk);
                __builder3.AddAttribute(108, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => model.Risk = value));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(95, "xs", 2);
            __builder2.AddAttribute(96, "Class", "pa-1 px-3 pl-2");
            __builder2.AddAttribute(97, "ChildContent", riskContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(109, "\r\n    ");
            // Receives Position itself, not model, so it works on the live position rather than on
            // this row's bound copy.
            __builder2.OpenComponent<TakeProfitFormLine>(110);
            __builder2.AddAttribute(111, "Position", Position);
            __builder2.CloseComponent();
        }
        ;
        __builder.AddAttribute(1, "Class", "pa-0 mt-0");
        __builder.AddAttribute(2, "Spacing", 0);
        // A mouse press anywhere inside the grid selects this position through the game service,
        // including presses on the inner inputs and buttons.
        __builder.AddAttribute(3, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, OnMouseDown));
        __builder.AddAttribute(4, "ChildContent", gridContent);
        __builder.CloseComponent();
        __builder.AddMarkupContent(112, "\r\n");
        // The divider sits outside the grid and separates this row from whatever is rendered after
        // it.
        __builder.OpenComponent<MudDivider>(113);
        __builder.AddAttribute(114, "Light", false);
        __builder.CloseComponent();
    }

    /// <summary>
    /// EditorRequired only causes a design-time warning. Nothing here checks for null, so a null
    /// Position fails the first time the render code reads it.
    /// </summary>
    [Parameter, EditorRequired]
    public IPosition Position { get; set; }

    /// <summary>
    /// True only while the position has no take-profit orders; this controls whether the add button
    /// is rendered.
    /// </summary>
    private bool CanAddOrder =>
        Position.TakeProfitOrders.Count == 0;

    /// <summary>
    /// Supplies take-profit prices, row selection and the model's dependencies. Blazor fills it
    /// before any lifecycle method runs.
    /// </summary>
    [Inject]
    IEmulationGameService game { get; set; }

    /// <summary>
    /// The price comes from the game service's closest take-profit price for the position's
    /// direction, and the volume is Position.VolumeToTake. The order is added to Position directly;
    /// model is not rebuilt here.
    /// </summary>
    private void AddTakeProfitOrder() =>
        Position.AddTakeProfitOrder(game.GetClosestTakeProfitPrice(Position.Direction), Position.VolumeToTake);

    private string GetDirectionIcon(IPosition position) =>
        position.Direction == TradeDirection.Buy
            ? Icons.Material.Outlined.ArrowUpward
            : Icons.Material.Outlined.ArrowDownward;

    private string GetDirectionColor(IPosition position) =>
        position.Direction == TradeDirection.Buy
            ? Colors.Green.Darken2
            : Colors.Red.Darken4;

    /// <summary>
    /// Performs no setup of its own; all model construction happens in OnParametersSet.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Rebuilt after every parameter set so the bound values follow the current Position,
        // including when the parent swaps in a different position.
        model = new PositionViewModel(Position, game);
    }

    /// <summary>
    /// Marks this position as the selected one in the game service on any mouse press within the
    /// row.
    /// </summary>
    private void OnMouseDown(MouseEventArgs a)
        => game.Select(Position);

}
