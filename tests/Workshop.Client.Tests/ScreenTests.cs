/*
 * Drives the home page, the header and the dialogs as a user would and checks the positions the
 * back office holds after each click. It covers buying and selling, the stop-loss and take-profit
 * form, closing through the bin, selecting closed deals and the settings dialog. ClickBuy, Page,
 * Header, Game and BackOffice come from GameContext.
 */
using Microsoft.AspNetCore.Components;
using Workshop.Client.Features.Layout;
using Workshop.Client.Features.Home;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Tests;

/// <summary>
/// The trading jobs that are clicks on a screen.
/// </summary>
public class ScreenTests : GameContext
{
    /// <summary>
    /// The text of every label on the page, used to check which editor fields are shown.
    /// </summary>
    IEnumerable<string> Labels => Page.FindAll("label").Select(l => l.TextContent);

    [Fact]
    public async Task BuyButtonOpensPendingPositionSelectedWithItsEditor()
    {
        var position = await ClickBuy();

        // The first position gets id 1 and stays Pending until a step executes its open order.
        Assert.Equal((1u, TradeDirection.Buy, PositionStatus.Pending), (position.Id, position.Direction, position.Status));
        // The open order is Active at once, at the current price, for the default volume of 10.
        Assert.Equal((OrderType.Open, OrderStatus.Active, BackOffice.CurrentPrice, Volume.From(10)),
            (position.OpenOrder.Type, position.OpenOrder.Status, position.OpenOrder.Price, position.OpenOrder.Volume));
        // The new position is selected, and its row shows this with a lavender background.
        Assert.Contains("lavender", Page.Find("tbody tr").GetAttribute("style"));
        Assert.Contains("Открытие", Labels);

        // The sixth header button opens a sell with id 2, which becomes the selected position.
        await Header.FindAll("button")[5].ClickAsync(new());
        Assert.Equal((2u, TradeDirection.Sell), (Game.SelectedPosition.Id, Game.SelectedPosition.Direction));
        await Page.Find("tbody tr").ClickAsync(new());
        // After the row click the orders model holds only the buy's open order, not the sell's.
        Assert.Equal(new[] { position.OpenOrder }, Game.Orders.Orders);
    }

    [Fact]
    public async Task FormSetsStopLossWithRiskAndAddsTakeProfit()
    {
        var position = await ClickBuy();
        var price = BackOffice.CurrentPrice;

        // Ticking the checkbox puts the stop-loss 5 points below the buy's price; the risk field
        // reads 5.0, which is 5 points × volume 10 × cost 0.1.
        await Page.Find("input.mud-checkbox-input").ChangeAsync(true);
        Assert.Equal(price - 5, position.StopLossOrder!.Price);
        Assert.Contains("5.0", Page.FindAll("input").Select(i => i.GetAttribute("value")));

        // The last primary button adds a take-profit 10 points above the price for the full
        // volume; it stays Created while the position is pending.
        await Page.FindAll("button.mud-primary-text").Last().ClickAsync(new());
        Assert.Equal((price + 10, Volume.From(10), OrderStatus.Created),
            (position.TakeProfitOrders[0].Price, position.TakeProfitOrders[0].Volume, position.TakeProfitOrders[0].Status));
        Assert.Contains("Профит 1", Labels);

        // Unticking the checkbox removes the stop-loss again.
        await Page.Find("input.mud-checkbox-input").ChangeAsync(false);
        Assert.Null(position.StopLossOrder);
    }

    [Fact]
    public async Task BinClosesPendingPositionAtOnceAndOpenedOneThroughPanel()
    {
        var pending = await ClickBuy();
        // A pending position closes without the panel, and its bin button disappears.
        await Page.Find("button[aria-label=close]").ClickAsync(new());
        Assert.True(pending.Closed);
        Assert.Empty(Page.FindAll("button[aria-label=close]"));

        // The fifth header button opens another buy, and the step after it opens the position.
        await Header.FindAll("button")[4].ClickAsync(new());
        var opened = Game.OpenedPositions.Single();
        await Header.FindAll("button")[0].ClickAsync(new());
        // A take-profit for 4 of the 10 leaves 6 that no take-profit covers.
        await Page.InvokeAsync(() => opened.AddTakeProfitOrder(BackOffice.CurrentPrice + 10, Volume.From(4)));
        await Page.Find("button[aria-label=close]").ClickAsync(new());
        var panel = Popovers.WaitForComponent<PositionClosePanel>();
        await panel.Find("input.mud-checkbox-input").ChangeAsync(true);
        await panel.FindAll("button").Single(b => b.TextContent.Trim() == "Закрыть").ClickAsync(new());

        // The panel closed the 6 uncovered units, 10 − 4, so 4 stay open with one fixed result.
        Assert.Equal((PositionStatus.Opened, Volume.From(4)), (opened.Status, opened.Volume));
        Assert.Single(opened.Results);
    }

    [Fact]
    public async Task ClickOnClosedDealSelectsIt()
    {
        var position = await ClickBuy();
        await Header.FindAll("button")[0].ClickAsync(new());
        // Closing an opened position moves it to the statistics table, whose heading then shows 1.
        await Page.InvokeAsync(() => position.Close());
        var statistics = Render<StatisticsTable>();
        Assert.Equal("1", statistics.Find("h5").TextContent);

        // Clicking its row selects the closed position and highlights the row.
        await statistics.Find("tbody tr").ClickAsync(new());

        Assert.True(Game.PositionHasSelected(position));
        Assert.Contains("background-color", statistics.Find("tbody tr").GetAttribute("style"));
    }

    [Fact]
    public async Task GearShowsSettingsUntilClosed()
    {
        var app = Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(_ => { })));

        // The last header button opens the settings dialog.
        await app.FindAll("header button").Last().ClickAsync(new());

        // The values agree with what the other tests rely on: volume 10, point cost 0.1, and
        // stop-loss and take-profit distances of 5 and 10 points.
        Assert.Equal(new[] { "10", "0.1", "5", "10" }, app.FindAll(".mud-dialog input").Select(i => i.GetAttribute("value")));
        Assert.Empty(app.FindAll(".mud-input-error"));
        // The dialog's close button removes the dialog from the markup.
        await app.FindAll(".mud-dialog button").Single(b => b.TextContent.Trim() == "Закрыть").ClickAsync(new());
        Assert.Empty(app.FindAll(".mud-dialog"));
    }
}
