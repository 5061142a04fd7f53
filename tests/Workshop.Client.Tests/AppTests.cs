/*
 * Renders the layout around the home page and checks its visible parts and the drawer. It then
 * checks that a home page that has been left can be garbage collected, which fails if anything the
 * game keeps still references the page.
 */
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Components;
using Workshop.Client.Features.Layout;
using Workshop.Client.Features.Home;

namespace Workshop.Client.Tests;

public class AppTests : GameContext
{
    [Fact]
    public async Task LayoutWithHomePageShowsHeaderChartsTabsAndDrawer()
    {
        // Body gets a fragment that renders HomePage, so the layout and the page render together.
        var app = Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b =>
        {
            b.OpenComponent<HomePage>(0);
            b.CloseComponent();
        })));

        Assert.Contains("Тренажер", app.Find("header").TextContent);
        Assert.Equal(8, app.FindAll("header button").Count);
        Assert.Equal(new[] { "M5", "H1" }, app.FindAll("svg#chart-name text").Select(t => t.TextContent));
        Assert.Equal(2, app.FindAll("svg#price").Count);
        Assert.Equal(new[] { "Сделки", "Статистика", "Лог" }, app.FindAll(".mud-tab").Select(t => t.TextContent.Trim()));

        Assert.Empty(app.FindAll(".mud-drawer--open"));
        // The first header button toggles the drawer, which is closed on first render.
        await app.Find("header button").ClickAsync(new());
        Assert.NotEmpty(app.FindAll(".mud-drawer--open"));
        Assert.Contains("А ну-ка заработай!", app.Find(".mud-drawer").TextContent);
    }

    /// <summary>
    /// Renders the home page and leaves it; only a weak reference to it is returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    WeakReference LeftPage()
    {
        // NoInlining keeps the strong reference returned by Render inside this frame, so after the
        // return only the WeakReference points at the page.
        var page = new WeakReference(Render<HomePage>().Instance);
        // Disposing lets the page remove the handlers it registered before the collection runs.
        DisposeComponentsAsync().Wait();
        return page;
    }

    [Fact]
    public void LeftPageIsNotKeptByTheGame()
    {
        var page = LeftPage();
        GC.Collect();
        // Lets pending finalizers finish, so nothing they hold keeps the page alive when IsAlive
        // is read.
        GC.WaitForPendingFinalizers();
        Assert.False(page.IsAlive);
    }
}
