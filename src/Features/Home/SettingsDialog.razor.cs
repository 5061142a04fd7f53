/*
 * Code-behind for a MudBlazor dialog that takes a GameSettings object from its caller and can
 * close itself as canceled.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Workshop.Domain;

namespace Workshop.Client.Features.Home;

public partial class SettingsDialog
{
	/// <summary>
	/// Filled in by the surrounding MudBlazor dialog host, not passed in by the caller.
	/// </summary>
	[CascadingParameter]
	MudDialogInstance MudDialog { get; set; }

	[Parameter]
	public GameSettings Settings { get; set; }

	/// <summary>
	/// Closes the dialog with a canceled result, so the caller gets no data back.
	/// </summary>
	void Cancel() => MudDialog.Cancel();
}
