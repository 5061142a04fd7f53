/*
 * Backs a panel that closes a trading position, either fully or by a chosen volume, and then tells
 * the parent through OnDialogClosed. Toggling PartialClosing resets SelectedVolume and enables or
 * disables the picker whose options come from Volumes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;
using Workshop.Domain.Trading;

namespace Workshop.Client.Features.Home;
using System.Linq;
using static MudBlazor.Icons.Material.Outlined;

public partial class PositionClosePanel
{
	[Parameter, EditorRequired]
	public IPosition Position { get; set; } = null!;

	[Parameter, EditorRequired]
	public EventCallback OnDialogClosed { get; set; }

	/// <summary>
	/// Options run from 1 to VolumeToTake.Amount: an amount of 3 gives [1, 2, 3], and 0 gives an
	/// empty list.
	/// </summary>
	public ICollection<uint> Volumes
		=> Enumerable.Range(1, (int)Position.VolumeToTake.Amount)
			.Select(i => (uint)i)
			.ToList();

	public bool CanClosePartially => Position.Volume > Position.TakeProfitVolume;

	private async Task ClosePosition()
	{
		if (!PartialClosing)
			Position.Close();
		else
			Position.Close(Volume.From(SelectedVolume));
		
		await OnDialogClosed.InvokeAsync();
    }

    private bool partialClosing;
	public bool PartialClosing
	{
		get => partialClosing;
		set
		{
			this.partialClosing = value;

			if (!value)
				this.SelectedVolume = this.Position.Volume.Amount;
			else
				this.SelectedVolume = Volumes.LastOrDefault();

            this.SelectionDisabled = !value;
        }
	}
	public uint SelectedVolume { get; set; }
	public bool SelectionDisabled { get; set; } = true;

	protected override void OnInitialized()
	{
		base.OnInitialized();

		// Starts at the full volume, matching the disabled non-partial state.
		SelectedVolume = Position.Volume.Amount;
	}
}
