/*
 * Supplies the rendering logic behind a table of trading positions, choosing icons, colours and
 * row styles from each position's status and direction. Clicking a row selects that position
 * through the injected game service, and the row style reads that same selection back to highlight
 * it. Subscribing in OnInitialized and unsubscribing in Dispose keep the table re-rendering on
 * game changes only while it exists.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Workshop.Client.Extensions;
using Workshop.Client.Services;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Features.Home;

public partial class StatisticsTable : IDisposable
{
	[Inject]
	private IEmulationGameService game { get; set; } = null!;

	/// <summary>
	/// Clicks that carry no item are ignored, and a row click selects without opening the editor.
	/// </summary>
	private void RowClicked(TableRowClickEventArgs<IPosition> arg)
	{
		if (arg.Item != null)
		{
			SelectPosition(arg.Item, false);
		}
	}

	/// <summary>
	/// The row index is unused; every row gets a pointer cursor because rows are clickable.
	/// </summary>
	private string RowStyleFunc(IPosition position, int index)
	{
		if (game.PositionHasSelected(position))
		{
			return $"background-color:{Colors.Gray.Lighten3}; cursor: pointer";
		}

		return "cursor: pointer";
	}

	/// <summary>
	/// Select always runs, and ToggleEditor only when openEditor is true, which RowClicked never
	/// passes.
	/// </summary>
	private void SelectPosition(IPosition position, Boolean openEditor)
	{
		game.Select(position);
		if (openEditor)
		{
			game.ToggleEditor(position);
		}
	}

	private string GetStatusIcon(IPosition position)
	{
		// Any status other than Opened or Closed falls through to the timer icon.
		return position.Status switch
		{
			PositionStatus.Opened => Icons.Material.Outlined.NotStarted,
			PositionStatus.Closed => Icons.Material.Outlined.StopCircle,
			_ => Icons.Material.Outlined.Timer
		};
	}

	private string GetDirectionIcon(IPosition position)
	{
		// Every direction other than Buy is drawn as a downward arrow.
		return position.Direction == TradeDirection.Buy
			? Icons.Material.Outlined.ArrowDropUp
			: Icons.Material.Outlined.ArrowDropDown;
	}

	private string GetDirectionColor(IPosition position)
	{
		return position.Direction == TradeDirection.Buy
			? Colors.Green.Darken2
			: Colors.Red.Darken4;
	}

	private string GetStatusColor(IPosition position)
	{
		return position.Status switch
		{
			PositionStatus.Opened => Colors.Green.Darken2,
			_ => Colors.Gray.Default,
		};
	}

	private void OnGameStateChanged()
	{
		StateHasChanged();
	}

	protected override void OnInitialized()
	{
		base.OnInitialized();

		// Re-renders on every game state change so the counts, totals and row highlights stay
		// current, until the table is disposed.
		game.Subscribe(OnGameStateChanged);
	}

	/// <summary>
	/// Removes the handler added in OnInitialized so the service stops re-rendering a disposed
	/// table.
	/// </summary>
	public void Dispose() => game.Unsubscribe(OnGameStateChanged);
}
