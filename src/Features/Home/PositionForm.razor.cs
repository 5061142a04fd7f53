using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Workshop.Client.Services;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Features.Home;
public class PositionForm : ComponentBase
{
    /// <summary>
    /// Null until OnParametersSet runs. Blazor calls that before the first render, so
    /// BuildRenderTree can read it without a null check.
    /// </summary>
    private PositionViewModel model;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Sequence numbers in this method must be fixed literals, unique within it, so the
        // renderer can match frames between renders. Reusing or computing them breaks diffing.
        __builder.OpenComponent<global::MudBlazor.MudGrid>(0);
        global::Microsoft.AspNetCore.Components.RenderFragment ChildContent = delegate(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2)
        {
            __builder2.OpenComponent<global::MudBlazor.MudItem>(5);
            Microsoft.AspNetCore.Components.RenderFragment iconContent = delegate(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<global::MudBlazor.MudIcon>(9);
                __builder3.AddAttribute(10, "Icon", (object?)(GetDirectionIcon(Position)));
                __builder3.AddAttribute(11, "Style", "color: " + GetDirectionColor(Position));
                __builder3.AddAttribute(12, "Size", global::MudBlazor.Size.Medium);
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(6, "xs", 1);
            __builder2.AddAttribute(7, "Class", "pt-5 pl-4");
            __builder2.AddAttribute(8, "ChildContent", iconContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(13, "\r\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(14);
            Microsoft.AspNetCore.Components.RenderFragment openPriceContent = delegate(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<global::MudBlazor.MudNumericField<uint>>(18);
                // The opening price can be edited only while the position is pending. Once it is
                // open, the field stays visible but disabled.
                __builder3.AddAttribute(19, "Disabled", (object?)(!Position.Pending));
                __builder3.AddAttribute(20, "Label", "Открытие");
                __builder3.AddAttribute(21, "Variant", global::MudBlazor.Variant.Text);
                __builder3.AddAttribute(22, "Value", model.OpenPrice);
                // A uint field cannot hold a negative price. The edit goes into the view model,
                // not directly into Position.
                __builder3.AddAttribute(23, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<uint>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => model.OpenPrice = __value, model.OpenPrice)));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(15, "xs", 2);
            __builder2.AddAttribute(16, "Class", "pa-1 px-3");
            __builder2.AddAttribute(17, "ChildContent", openPriceContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(24, "\r\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(25);
            Microsoft.AspNetCore.Components.RenderFragment volumeContent = delegate(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<global::MudBlazor.MudSelect<uint>>(29);
                // Volume follows the same pending-only rule as the opening price. The view model
                // can also make it read-only through UnableToChangeVolume.
                __builder3.AddAttribute(30, "Disabled", (object?)(!Position.Pending));
                __builder3.AddAttribute(31, "Label", "Объем");
                __builder3.AddAttribute(32, "HelperText", "контрактов");
                __builder3.AddAttribute(33, "DisableUnderLine", false);
                __builder3.AddAttribute(34, "Dense", true);
                // Clearing is turned off because the value is a non-nullable uint and has no empty
                // state.
                __builder3.AddAttribute(35, "Clearable", false);
                __builder3.AddAttribute(36, "Required", true);
                __builder3.AddAttribute(37, "ReadOnly", (object?)(model.UnableToChangeVolume));
                __builder3.AddAttribute(38, "Value", model.TotalVolume);
                __builder3.AddAttribute(39, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<uint>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => model.TotalVolume = __value, model.TotalVolume)));
                __builder3.AddAttribute(40, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    // The options come from model.Volumes. If that list is empty, the select has
                    // nothing to choose.
                    foreach (var volume in model.Volumes)
                    {
                        __Blazor.Workshop.Client.Features.Home.PositionForm.TypeInference.CreateMudSelectItem_0<uint>(__builder4, 41, 42, volume);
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
            __builder2.OpenComponent<global::MudBlazor.MudItem>(44);
            Microsoft.AspNetCore.Components.RenderFragment takeProfitContent = delegate(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3)
            {
                // When no order can be added, this item renders empty but still takes its xs=2
                // width. The columns to its right stay aligned with rows that do show the button.
                if (CanAddOrder)
                {
                    __builder3.OpenComponent<global::MudBlazor.MudTooltip>(48);
                    __builder3.AddAttribute(49, "Text", "Добавить тейк профит");
                    __builder3.AddAttribute(50, "Color", global::MudBlazor.Color.Primary);
                    __builder3.AddAttribute(51, "Placement", global::MudBlazor.Placement.Right);
                    __builder3.AddAttribute(52, "Delay", (double)500);
                    __builder3.AddAttribute(53, "Duration", (double)1000);
                    __builder3.AddAttribute(54, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<global::MudBlazor.MudIconButton>(55);
                        __builder4.AddAttribute(56, "Icon", global::MudBlazor.Icons.Material.Outlined.AddCircleOutline);
                        __builder4.AddAttribute(57, "Size", global::MudBlazor.Size.Medium);
                        __builder4.AddAttribute(58, "Variant", global::MudBlazor.Variant.Text);
                        __builder4.AddAttribute(59, "Color", global::MudBlazor.Color.Primary);
                        __builder4.AddAttribute(60, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddTakeProfitOrder));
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
            __builder2.OpenComponent<global::MudBlazor.MudItem>(62);
            Microsoft.AspNetCore.Components.RenderFragment stopLossToggleContent = delegate(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<global::MudBlazor.MudTooltip>(66);
                __builder3.AddAttribute(67, "Text", "Поставить/снять стоп-лосс");
                __builder3.AddAttribute(68, "Color", global::MudBlazor.Color.Primary);
                __builder3.AddAttribute(69, "Placement", global::MudBlazor.Placement.Right);
                __builder3.AddAttribute(70, "Delay", (double)500);
                __builder3.AddAttribute(71, "Duration", (double)1000);
                __builder3.AddAttribute(72, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    // The checkbox writes only to model.StopLossEnabled. The price and risk fields
                    // depend on the view model's StopLossDisabled, not directly on this flag.
                    __Blazor.Workshop.Client.Features.Home.PositionForm.TypeInference.CreateMudCheckBox_1<bool>(__builder4, 73, 74, "", 75, global::MudBlazor.Size.Small, 76, global::MudBlazor.Color.Primary, 77, model.StopLossEnabled, 78, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => model.StopLossEnabled = __value, model.StopLossEnabled)));
                }));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(63, "xs", 1);
            __builder2.AddAttribute(64, "Class", "pt-5");
            __builder2.AddAttribute(65, "ChildContent", stopLossToggleContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(79, "\r\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(80);
            Microsoft.AspNetCore.Components.RenderFragment stopLossPriceContent = delegate(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3)
            {
                // Nullable, so a null value means no stop price is entered.
                __builder3.OpenComponent<global::MudBlazor.MudNumericField<uint?>>(84);
                // Disabled and read-only are set together, so a disabled stop field cannot be
                // edited by any route.
                __builder3.AddAttribute(85, "Disabled", (object?)(model.StopLossDisabled));
                __builder3.AddAttribute(86, "ReadOnly", (object?)(model.StopLossDisabled));
                __builder3.AddAttribute(87, "Label", "Стоп");
                __builder3.AddAttribute(88, "Variant", global::MudBlazor.Variant.Text);
                __builder3.AddAttribute(89, "Adornment", global::MudBlazor.Adornment.Start);
                __builder3.AddAttribute(90, "AdornmentText", "");
                __builder3.AddAttribute(91, "Value", model.StopLossPrice);
                __builder3.AddAttribute(92, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<uint?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => model.StopLossPrice = __value, model.StopLossPrice)));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(81, "xs", 2);
            __builder2.AddAttribute(82, "Class", "pa-1 px-3");
            __builder2.AddAttribute(83, "ChildContent", stopLossPriceContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(93, "\r\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(94);
            Microsoft.AspNetCore.Components.RenderFragment riskContent = delegate(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3)
            {
                __builder3.OpenComponent<global::MudBlazor.MudNumericField<decimal?>>(98);
                __builder3.AddAttribute(99, "Disabled", (object?)(model.StopLossDisabled));
                // Risk is always read-only because it is derived in the view model. It is only
                // greyed out when the stop loss is off.
                __builder3.AddAttribute(100, "ReadOnly", (object?)(true));
                __builder3.AddAttribute(101, "Label", "Риск");
                __builder3.AddAttribute(102, "Variant", global::MudBlazor.Variant.Text);
                __builder3.AddAttribute(103, "HideSpinButtons", true);
                __builder3.AddAttribute(104, "Adornment", global::MudBlazor.Adornment.Start);
                // The risk is shown in euros, whatever the unit of the prices above.
                __builder3.AddAttribute(105, "AdornmentText", "€");
                __builder3.AddAttribute(106, "DisableUnderLine", false);
                __builder3.AddAttribute(107, "Value", model.Risk);
                __builder3.AddAttribute(108, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => model.Risk = __value, model.Risk)));
                __builder3.CloseComponent();
            }
            ;
            __builder2.AddAttribute(95, "xs", 2);
            __builder2.AddAttribute(96, "Class", "pa-1 px-3 pl-2");
            __builder2.AddAttribute(97, "ChildContent", riskContent);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(109, "\r\n    ");
            // The take-profit line is placed inside the same grid, so it wraps under these
            // columns. It receives only Position and none of this row's view model state.
            __builder2.OpenComponent<TakeProfitFormLine>(110);
            __builder2.AddAttribute(111, "Position", Position);
            __builder2.CloseComponent();
        }
        ;
        __builder.AddAttribute(1, "Class", "pa-0 mt-0");
        __builder.AddAttribute(2, "Spacing", 0);
        // The handler sits on the whole grid, so pressing inside any inner field or button also
        // selects this position. Mousedown fires before click and focus, so the position is
        // selected before the inner control reacts.
        __builder.AddAttribute(3, "onmousedown", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnMouseDown));
        __builder.AddAttribute(4, "ChildContent", ChildContent);
        __builder.CloseComponent();
        __builder.AddMarkupContent(112, "\r\n");
        // A divider after each grid separates consecutive position rows.
        __builder.OpenComponent<global::MudBlazor.MudDivider>(113);
        __builder.AddAttribute(114, "Light", false);
        __builder.CloseComponent();
    }

    /// <summary>
    /// EditorRequired only warns at design time. If Position is null, rendering and OnParametersSet
    /// throw.
    /// </summary>
    [Parameter, EditorRequired]
    public IPosition Position { get; set; }

    /// <summary>
    /// Controls whether the add button is shown. This button can only add a take-profit order while
    /// the position has none.
    /// </summary>
    private bool CanAddOrder =>
        Position.TakeProfitOrders.Count == 0;

    [Inject]
    IEmulationGameService game { get; set; }

    /// <summary>
    /// The price comes from the game for this direction and the volume from the position's
    /// VolumeToTake. Nothing here checks the result, so a zero or empty volume is passed through as
    /// is.
    /// </summary>
    private void AddTakeProfitOrder() =>
        Position.AddTakeProfitOrder(game.GetClosestTakeProfitPrice(Position.Direction), Position.VolumeToTake);

    /// <summary>
    /// Every direction other than buy, not only sell, gets the down arrow.
    /// </summary>
    private string GetDirectionIcon(IPosition position) =>
        position.Direction == TradeDirection.Buy
            ? Icons.Material.Outlined.ArrowUpward
            : Icons.Material.Outlined.ArrowDownward;

    /// <summary>
    /// Uses the same split as the icon: buy is green, anything else red.
    /// </summary>
    private string GetDirectionColor(IPosition position) =>
        position.Direction == TradeDirection.Buy
            ? Colors.Green.Darken2
            : Colors.Red.Darken4;

    protected override void OnInitialized()
    {
        base.OnInitialized();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // A new view model replaces the old one every time the parent passes parameters. State
        // held only in the previous instance does not carry over to later renders.
        model = new PositionViewModel(Position, game);
    }

    private void OnMouseDown(MouseEventArgs a)
        => game.Select(Position);

}
