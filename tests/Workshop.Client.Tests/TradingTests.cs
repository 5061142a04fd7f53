/*
 * Tests of the trading flow, each driving the price with Move from a starting price to an ending
 * price and then checking positions, orders, messages and totals through the game and its back
 * office. In these tests a pending open order executes on the next Move that reaches its price.
 * Stop-loss and take-profit orders fire only when a Move passes through their price. A true result
 * from Move marks a Move after which the position is closed. Results are pinned as exact amounts,
 * and the messages are checked as exact Russian texts.
 */
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Workshop.Client.Features.Home;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Tests;

public class TradingTests : GameContext
{
    /// <summary>
    /// Opens a buy while the price stands at 500, then executes its open order with a Move of 500
    /// to 500, so each caller starts from an opened position of 10 contracts.
    /// </summary>
    IPosition OpenedBuyAt500()
    {
        Move(499, 500);
        var position = Game.OpenBuyPosition();
        Move(500, 500);
        return position;
    }

    [Fact]
    public void ExecutedOpenOrderOpensPositionAndActivatesItsOrders()
    {
        // Orders attached before the open order executes stay in Created status and become Active
        // only when the position opens.
        Move(499, 500);
        var position = Game.OpenBuyPosition();
        position.SetStopLossOrder(P(495));
        position.AddTakeProfitOrder(P(510), Volume.From(10));
        Assert.All(new[] { position.StopLossOrder!, position.TakeProfitOrders[0] }, o => Assert.Equal(OrderStatus.Created, o.Status));
        var changes = 0;
        BackOffice.Subscribe(() => changes++);

        Assert.False(Move(501, 500));

        Assert.Equal(PositionStatus.Opened, position.Status);
        Assert.Equal(OrderStatus.Executed, position.OpenOrder.Status);
        Assert.All(new[] { position.StopLossOrder!, position.TakeProfitOrders[0] }, o => Assert.Equal(OrderStatus.Active, o.Status));
        Assert.Equal("Открытие по цене 500 в объеме 10 контрактов", Game.Messages.First().Item2);
        // The back-office subscriber counts notifications; any positive count proves the opening
        // was reported.
        Assert.True(changes > 0);
    }

    [Fact]
    public void RangeThatMissesAnOrderLeavesItActive()
    {
        var position = OpenedBuyAt500();
        position.AddTakeProfitOrder(P(510), Volume.From(10));

        // Neither 500 to 509 nor 511 to 512 includes 510, so the take-profit survives; 512 to 510
        // reaches it and closes all 10 contracts.
        Assert.False(Move(500, 509));
        Assert.False(Move(511, 512));

        Assert.Equal(OrderStatus.Active, position.TakeProfitOrders[0].Status);
        Assert.True(Move(512, 510));
        Assert.True(position.Closed);
    }

    [Fact]
    public void PartialTakeProfitThenStopLossClosesTheRest()
    {
        var position = OpenedBuyAt500();
        position.SetStopLossOrder(P(495));
        position.AddTakeProfitOrder(P(505), Volume.From(4));
        position.AddTakeProfitOrder(P(520), Volume.From(3));
        var closes = new List<(IPosition, bool)>();
        BackOffice.SubscribeOnPositionClosed((p, partially) => closes.Add((p, partially)));

        // The 505 take-profit for 4 of 10 contracts fires, leaving 6 contracts, with 3 still
        // covered by the 520 order and 3 uncovered.
        Assert.False(Move(503, 506));
        Assert.Equal((Volume.From(6), Volume.From(3), Volume.From(3)), (position.Volume, position.TakeProfitVolume, position.VolumeToTake));
        Assert.Equal("Закрыта частично, остаток 6 контрактов", Game.Messages.First().Item2);

        // The stop at 495 now covers only the remaining 6 contracts and closes them, so the
        // position ends fully closed.
        Assert.True(Move(497, 494));

        Assert.Equal(PositionStatus.Closed, position.Status);
        Assert.Equal(Volume.From(6), position.StopLossOrder!.Volume);
        // 4 contracts gained 5 points for 2.0 and 6 contracts lost 5 points for -3.0, giving a
        // fixed amount of -1.0. The first close was partial and the second final, and the
        // snackbars show Success then Error.
        Assert.Equal(new[] { 2.0m, -3.0m }, position.Results);
        Assert.Equal(-1.0m, position.FixedAmount);
        Assert.Single(position.TakeProfitOrders);
        Assert.Empty(Game.BackOffice.Orders);
        Assert.Equal(new[] { (position, true), (position, false) }, closes);
        Assert.Equal("Отработка стоп-лосс ордера по цене 495 в объеме 6 контрактов", Game.Messages.Skip(1).First().Item2);
        Assert.Equal(new[] { Severity.Success, Severity.Error },
            Services.GetRequiredService<ISnackbar>().ShownSnackbars.Where(s => s.Message!.Contains("Отработка")).Select(s => s.Severity));
    }

    [Fact]
    public void TakeProfitOnOpenedPositionIsActiveAndCanBeChangedOrRemoved()
    {
        var position = OpenedBuyAt500();

        // The closest take-profit for a buy at 500 is 510, and VolumeToTake covers the whole 10
        // contracts. An order added to an opened position is Active at once.
        position.AddTakeProfitOrder(Game.GetClosestTakeProfitPrice(position.Direction), position.VolumeToTake);
        var takeProfit = position.TakeProfitOrders[0];
        Assert.Equal((P(510), Volume.From(10), OrderStatus.Active), (takeProfit.Price, takeProfit.Volume, takeProfit.Status));

        takeProfit.AdjustPrice(P(512));
        takeProfit.AdjustVolume(Volume.From(4));
        Assert.Equal((Volume.From(4), Volume.From(6)), (position.TakeProfitVolume, position.VolumeToTake));
        // After the price moves to 512 and the volume drops to 4, a Move up to 511 no longer
        // touches the order.
        Assert.False(Move(500, 511));

        // Rejecting removes the order from the position, so a later Move through 512 leaves all 10
        // contracts open.
        takeProfit.Reject();
        Assert.Empty(position.TakeProfitOrders);
        Assert.False(Move(511, 513));
        Assert.Equal(Volume.From(10), position.Volume);
    }

    [Fact]
    public void RejectedStopLossLeavesThePositionAndNeverExecutes()
    {
        var position = OpenedBuyAt500();
        // Enabling the stop loss through the view model creates the order, and disabling it
        // rejects that order.
        var model = new PositionViewModel(position, Game) { StopLossEnabled = true };
        var stopLoss = position.StopLossOrder!;

        model.StopLossEnabled = false;

        Assert.Null(position.StopLossOrder);
        Assert.Null(position.Risk);
        Assert.DoesNotContain(stopLoss, Game.BackOffice.Orders);
        // A fall to 490 would have crossed a stop, yet the position stays open because the stop
        // was removed.
        Assert.False(Move(500, 490));
        Assert.True(position.Opened);
    }

    [Fact]
    public void BuyGainsWhenPriceRisesAndClosesInPartAtCurrentPrice()
    {
        var position = OpenedBuyAt500();

        Move(500, 510);
        Assert.Equal(10.0m, position.PaperAmount);
        // A 10-point rise on 10 contracts gives 10.0 on paper. Closing 4 fixes 4.0 and leaves 6.0
        // on paper, while TotalAmount stays 10.0.
        position.Close(Volume.From(4));

        Assert.Equal((PositionStatus.Opened, Volume.From(6)), (position.Status, position.Volume));
        Assert.Equal(new[] { 4.0m }, position.Results);
        Assert.Equal(6.0m, position.PaperAmount);
        Assert.Equal(10.0m, Game.TotalAmount);

        position.Close();
        Assert.Equal((PositionStatus.Closed, 10.0m, 0m), (position.Status, position.FixedAmount, position.PaperAmount));
    }

    [Fact]
    public void SellGainsWhenPriceFallsAndTakesProfitBelow()
    {
        Move(499, 500);
        var position = Game.OpenSellPosition();
        // Closest prices sit 5 away for a stop loss and 10 away for a take profit, on the side
        // matching the direction.
        Assert.Equal((P(505), P(490)), (Game.GetClosestStopLossPrice(TradeDirection.Sell), Game.GetClosestTakeProfitPrice(TradeDirection.Sell)));
        Assert.Equal((P(495), P(510)), (Game.GetClosestStopLossPrice(TradeDirection.Buy), Game.GetClosestTakeProfitPrice(TradeDirection.Buy)));
        position.SetStopLossOrder(P(505));
        Move(500, 500);
        // The sell's risk is the 5-point gap between the 500 entry and the 505 stop.
        Assert.Equal(5.0m, position.Risk);

        Move(500, 496);
        Assert.Equal(4.0m, position.PaperAmount);
        position.AddTakeProfitOrder(P(490), Volume.From(10));
        Assert.True(Move(492, 489));
        Assert.Equal(10.0m, position.FixedAmount);
    }

    [Fact]
    public void ClosingPendingPositionDropsItAtOnce()
    {
        Move(499, 500);
        var position = Game.OpenBuyPosition();
        position.SetStopLossOrder(P(495));

        // Closing before the open order executes fixes nothing, drops the stop loss and deselects
        // the position.
        position.Close();

        Assert.Equal((PositionStatus.Closed, 0m), (position.Status, position.FixedAmount));
        Assert.Empty(position.Results);
        Assert.Null(position.StopLossOrder);
        Assert.Null(Game.SelectedPosition);
        Assert.Empty(Game.OpenedPositions);
        Assert.Equal("Закрыта полностью", Game.Messages.First().Item2);
        // The unexecuted open order keeps its Active status, yet a later Move through 500 does not
        // reopen the position.
        Assert.False(Move(500, 495));
        Assert.Equal(OrderStatus.Active, position.OpenOrder.Status);
    }

    [Fact]
    public void StatisticsCountOnlyClosedPositions()
    {
        var winner = OpenedBuyAt500();
        Move(500, 510);
        winner.Close();
        var loser = Game.OpenBuyPosition();
        Move(510, 510);
        Move(510, 500);
        loser.Close();
        Game.OpenSellPosition();

        // The winner gains 10 from 500 to 510, and the loser opened at 510 loses 10 at 500. The
        // still-open sell is not counted.
        Assert.Equal((2, 1, 1), (Game.PositionCount, Game.ProfitCount, Game.LossCount));
        Assert.Equal((10.0m, 10.0m, 0m), (Game.ProfitAmount, Game.LossAmount, Game.TotalAmount));
    }

    [Fact]
    public void SelectionGivesOnlyItsOrdersAndWidensPriceRange()
    {
        var first = OpenedBuyAt500();
        first.SetStopLossOrder(P(480));
        Game.OpenSellPosition();
        Game.Select(null);
        // With nothing selected, Orders yields three: the buy's open order, its stop loss and the
        // sell's open order. The range 495 to 505 stays unchanged.
        Assert.Equal(3, Game.Orders.Orders.Count());
        Assert.Equal((P(495), P(505)), Game.Orders.TryExtendPriceRange(P(495), P(505), 5));

        Game.Select(first);

        Assert.Equal(new[] { first.OpenOrder, first.StopLossOrder }, Game.Orders.Orders);
        // With the buy selected, its stop at 480 widens the lower bound by the margin of 5, from
        // 495 to 475.
        Assert.Equal((P(475), P(505)), Game.Orders.TryExtendPriceRange(P(495), P(505), 5));
    }
}
