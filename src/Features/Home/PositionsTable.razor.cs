/*
 * Code-behind for a Blazor table of trading positions that passes row selection and editor
 * toggling to the injected game service. It keeps only local close-panel state: the id of the one
 * position whose panel is open, and the close-all-volume flag. Handlers registered in
 * OnInitialized re-render the table when the game state or the selection changes, and Dispose
 * removes the same handlers.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Workshop.Client.Extensions;
using Workshop.Client.Services;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Features.Home;

/// <summary>
/// Компонент отображает таблицу позиций
/// </summary>
public partial class PositionsTable : ComponentBase, IDisposable
{
    [Inject]
    private IEmulationGameService game { get; set; } = default!;

    public bool closeAllVolume { get; set; } = false;

    /// <summary>
    /// Holds one id, so opening a panel for one position replaces any other; null means no panel is
    /// open.
    /// </summary>
    private uint? openedClosePanelId = null;

    private bool IsClosePanelOpen(uint id)
    {
        return id == openedClosePanelId;
    }

    /// <summary>
    /// A row click selects the position without opening the editor, and a click with no item is
    /// ignored.
    /// </summary>
    private void RowClicked(TableRowClickEventArgs<IPosition> arg)
    {
        if (arg.Item != null)
        {
            SelectPosition(arg.Item, openEditor: false);
        }
    }

    /// <summary>
    /// The selected row is lavender and every other row is light gray; all rows show a pointer
    /// cursor.
    /// </summary>
    private string RowStyleFunc(IPosition position, int index)
    {
        return game.PositionHasSelected(position) ? "background-color:lavender; cursor: pointer" : $"background-color:{Colors.Gray.Lighten5}; cursor: pointer";
    }

    private void SelectPosition(IPosition position, bool openEditor)
    {
        game.Select(position);
        if (openEditor)
        {
            game.ToggleEditor(position);
        }
    }

    private void CancelClosePanel()
    {
        openedClosePanelId = null;
    }

    /// <summary>
    /// A pending position closes at once with no panel; any other position opens its close panel
    /// with the close-all-volume flag reset to true.
    /// </summary>
    private void TryClose(IPosition position)
    {
        if (position.Pending)
        {
            position.Close();
            return;
        }

        openedClosePanelId = position.Id;
        closeAllVolume = true;
    }

    private void Delete(IPosition position)
    {
        position.Close();
    }

    private void Edit(IPosition position)
    {
    }

    private string GetStatusIcon(IPosition position)
    {
        // Any status other than Opened or Closed gets the timer icon.
        return position.Status switch
        {
            PositionStatus.Opened => Icons.Material.Outlined.NotStarted,
            PositionStatus.Closed => Icons.Material.Outlined.StopCircle,
            _ => Icons.Material.Outlined.Timer,
        };
    }

    private string GetDirectionIcon(IPosition position)
    {
        return position.Direction == TradeDirection.Buy ? Icons.Material.Outlined.ArrowDropUp : Icons.Material.Outlined.ArrowDropDown;
    }

    private string GetDirectionColor(IPosition position)
    {
        return position.Direction == TradeDirection.Buy ? Colors.Green.Darken2 : Colors.Red.Darken4;
    }

    private string GetStatusColor(IPosition position)
    {
        return position.Status switch
        {
            PositionStatus.Opened => Colors.Green.Darken2,
            _ => Colors.Gray.Default
        };
    }

    private void OnGameStateChanged()
    {
        StateHasChanged();
    }

    private void OnSelectionChanged()
    {
        StateHasChanged();
    }

    /// <summary>
    /// Each subscription is paired with an unsubscribe in Dispose, so the service stops
    /// re-rendering this component once it is gone.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        game.Subscribe(OnGameStateChanged);
        game.SubscribeOnSelectionChanged(OnSelectionChanged);
    }

    public void Dispose()
    {
        game.Unsubscribe(OnGameStateChanged);
        game.UnsubscribeOnSelectionChanged(OnSelectionChanged);
    }
}
