using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Workshop.Client.Features.Home;
using Workshop.Client.Services;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Tests;

/// <summary>
/// The services as Program.cs registers them, with the program's own game and back office.
/// </summary>
public abstract class GameContext : BunitContext, IAsyncLifetime
{
    EmulationGameService? game;

    protected GameContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddMudServices();
        Services.AddScoped<INotificationService, NotificationService>();
        Services.AddScoped<IEmulationGameService, EmulationGameService>();
    }

    /// <summary>
    /// The game calls its listeners on every change, and the components subscribe before it starts;
    /// a test without components subscribes here in their place.
    /// </summary>
    protected EmulationGameService Game => game ??= Listened((EmulationGameService)Services.GetRequiredService<IEmulationGameService>());

    static EmulationGameService Listened(EmulationGameService game)
    {
        game.Subscribe(() => { });
        return game;
    }

    protected IRenderedComponent<MudPopoverProvider> Popovers { get; private set; } = default!;

    /// <summary>
    /// The header's tooltips need the popover provider that MainLayout holds.
    /// </summary>
    protected IRenderedComponent<GameHeader> RenderHeader()
    {
        Popovers = Render<MudPopoverProvider>();
        return Render<GameHeader>();
    }

    protected IRenderedComponent<HomePage> Page { get; private set; } = default!;

    protected IRenderedComponent<GameHeader> Header { get; private set; } = default!;

    /// <summary>
    /// Renders the home page and the header, and buys through the header's up arrow.
    /// </summary>
    protected async Task<IPosition> ClickBuy()
    {
        Page = Render<HomePage>();
        Header = RenderHeader();
        await Header.FindAll("button")[4].ClickAsync(new());
        return Game.OpenedPositions.Last();
    }

    protected BackOffice BackOffice => (BackOffice)Game.BackOffice;

    /// <summary>
    /// Moves the price from one tick to the next, as the feed does.
    /// </summary>
    protected bool Move(int from, int to) => BackOffice.Hit(new PriceRange(Price.From(from), Price.From(to)));

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    /// <summary>
    /// MudBlazor's services dispose only asynchronously.
    /// </summary>
    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    protected static Price P(uint value) => Price.From(value);
}
