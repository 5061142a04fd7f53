using Microsoft.AspNetCore.Components;
using Workshop.Client.App.Client.Features.Layout;
using Workshop.Client.Features.Home;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Tests;

/// <summary>
/// The trading jobs that are clicks on a screen.
/// </summary>
public class ScreenTests : GameContext
{
    IRenderedComponent<HomePage> page = default!;
    IRenderedComponent<GameHeader> header = default!;

    IPosition ClickBuy()
    {
        page = Render<HomePage>();
        header = RenderHeader();
        header.FindAll("button")[4].Click();
        return Game.OpenedPositions.Last();
    }

    IEnumerable<string> Labels => page.FindAll("label").Select(l => l.TextContent);

    [Fact]
    public void BuyButtonOpensPendingPositionSelectedWithItsEditor()
    {
        var position = ClickBuy();

        Assert.Equal((1u, TradeDirection.Buy, PositionStatus.Pending), (position.Id, position.Direction, position.Status));
        Assert.Equal((OrderType.Open, OrderStatus.Active, BackOffice.CurrentPrice, Volume.From(10)),
            (position.OpenOrder.Type, position.OpenOrder.Status, position.OpenOrder.Price, position.OpenOrder.Volume));
        Assert.Contains("lavender", page.Find("tbody tr").GetAttribute("style"));
        Assert.Contains("Открытие", Labels);

        header.FindAll("button")[5].Click();
        Assert.Equal((2u, TradeDirection.Sell), (Game.SelectedPosition.Id, Game.SelectedPosition.Direction));
        page.Find("tbody tr").Click();
        Assert.Equal(new[] { position.OpenOrder }, Game.Orders.Orders);
    }

    [Fact]
    public void FormSetsStopLossWithRiskAndAddsTakeProfit()
    {
        var position = ClickBuy();
        var price = BackOffice.CurrentPrice;

        page.Find("input.mud-checkbox-input").Change(true);
        Assert.Equal(price - 5, position.StopLossOrder!.Price);
        Assert.Contains("5.0", page.FindAll("input").Select(i => i.GetAttribute("value")));

        page.FindAll("button.mud-primary-text").Last().Click();
        Assert.Equal((price + 10, Volume.From(10), OrderStatus.Created),
            (position.TakeProfitOrders[0].Price, position.TakeProfitOrders[0].Volume, position.TakeProfitOrders[0].Status));
        Assert.Contains("Профит 1", Labels);

        page.Find("input.mud-checkbox-input").Change(false);
        Assert.Null(position.StopLossOrder);
    }

    [Fact]
    public void BinClosesPendingPositionAtOnceAndOpenedOneThroughPanel()
    {
        var pending = ClickBuy();
        page.Find("button[aria-label=close]").Click();
        Assert.True(pending.Closed);
        Assert.Empty(page.FindAll("button[aria-label=close]"));

        header.FindAll("button")[4].Click();
        var opened = Game.OpenedPositions.Single();
        header.FindAll("button")[0].Click();
        page.InvokeAsync(() => opened.AddTakeProfitOrder(BackOffice.CurrentPrice + 10, Volume.From(4)));
        page.Find("button[aria-label=close]").Click();
        var panel = Popovers.FindComponent<PositionClosePanel>();
        panel.Find("input.mud-checkbox-input").Change(true);
        panel.FindAll("button").Single(b => b.TextContent.Trim() == "Закрыть").Click();

        Assert.Equal((PositionStatus.Opened, Volume.From(4)), (opened.Status, opened.Volume));
        Assert.Single(opened.Results);
    }

    [Fact]
    public void ClickOnClosedDealSelectsIt()
    {
        var position = ClickBuy();
        header.FindAll("button")[0].Click();
        page.InvokeAsync(() => position.Close());
        var statistics = Render<StatisticsTable>();
        Assert.Equal("1", statistics.Find("h5").TextContent);

        statistics.Find("tbody tr").Click();

        Assert.True(Game.PositionHasSelected(position));
        Assert.Contains("background-color", statistics.Find("tbody tr").GetAttribute("style"));
    }

    [Fact]
    public void GearShowsSettingsUntilClosed()
    {
        var app = Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(_ => { })));

        app.FindAll("header button").Last().Click();

        Assert.Equal(new[] { "10", "0.1", "5", "10" }, app.FindAll(".mud-dialog input").Select(i => i.GetAttribute("value")));
        Assert.Empty(app.FindAll(".mud-input-error"));
        app.FindAll(".mud-dialog button").Single(b => b.TextContent.Trim() == "Закрыть").Click();
        Assert.Empty(app.FindAll(".mud-dialog"));
    }
}
