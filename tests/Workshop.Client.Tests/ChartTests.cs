/*
 * Checks BarsModel directly, fed with prices tick by tick at given stamps. It then checks the
 * rendered home page against the game: the history shown on open, single steps, the auto mode and
 * the way order levels are drawn. Auto mode runs on timer ticks, so those tests wait with
 * WaitForAssertion and sleeps instead of asserting at once. Calls that change positions go through
 * InvokeAsync, so the re-render they cause runs on the renderer's dispatcher.
 */
using System.Text.RegularExpressions;
using MudBlazor;
using Workshop.Client.Features.Home;
using Workshop.Client.Services;
using Workshop.Domain;

namespace Workshop.Client.Tests;

public class ChartTests : GameContext
{
    /// <summary>
    /// A baseInterval of 60 against 5 gives 12 stamps per bar, and each stamp takes baseTickCount
    /// ticks, so 60 ticks complete one bar.
    /// </summary>
    static BarsModel H1(bool form) => new(baseInterval: 60, form: form, parent: null, baseTickCount: 5);

    /// <summary>
    /// Each price is one tick at the same stamp.
    /// </summary>
    static void Feed(BarsModel model, int stamp, params uint[] prices)
    {
        foreach (var price in prices)
            model.Apply(Price.From(price), Timestamp.From(stamp));
    }

    [Fact]
    public void BarSpansItsStampsWithOpenHighLowClose()
    {
        var m5 = new BarsModel(baseInterval: 5, form: false, parent: null, baseTickCount: 5);
        var h1 = H1(form: true);
        // An M5 bar spans one stamp and an H1 bar twelve.
        Assert.Equal((1u, 12u), (m5.StampsPerBar, h1.StampsPerBar));

        // Stamps 12 to 23 fall in one H1 bar with open 10, high 14, low 8 and close 11; stamp 24
        // starts the next bar.
        Feed(h1, 12, 10, 14);
        Feed(h1, 23, 8, 11);
        Feed(h1, 24, 20);

        Assert.Equal(new[] { new Bar(Timestamp.From(12), P(10), P(14), P(8), P(11)), new Bar(Timestamp.From(24), P(20), P(20), P(20), P(20)) },
            h1.GetBars(Timestamp.From(0), 10).Select(b => b.bar));
        // Starting at stamp 13 yields a single bar, and a count of 1 caps the result at one bar.
        Assert.Single(h1.GetBars(Timestamp.From(13), 10));
        Assert.Single(h1.GetBars(Timestamp.From(0), 1));
    }

    [Fact]
    public void FormingBarShowsOnlyWithFormUntilAllItsTicksAreIn()
    {
        var forming = H1(form: true);
        var whole = H1(form: false);
        // Both models get 12 stamps × 5 ticks = 60 ticks, one full bar; the very last tick, 499,
        // becomes the close.
        foreach (var model in new[] { forming, whole })
            for (var stamp = 0; stamp < 12; stamp++)
                Feed(model, stamp, 500, 501, 502, 501, stamp == 11 ? 499u : 500u);

        Assert.Equal(Timestamp.From(0), forming.LastBar!.Timestamp);
        // Once the bar is whole, both models report the same bar.
        Assert.Equal(forming.LastBar, whole.LastBar);
        Assert.Equal(P(499), whole.LastBar!.Close);

        // One tick at stamp 12 starts a forming bar that only the forming model shows; the
        // whole-bar model keeps showing stamp 0 until that bar's 60 ticks arrive.
        Feed(forming, 12, 503);
        Feed(whole, 12, 503);
        Assert.Equal((Timestamp.From(12), P(503)), (forming.LastBar!.Timestamp, forming.LastBar.High));
        Assert.Equal(Timestamp.From(0), whole.LastBar!.Timestamp);
    }

    [Fact]
    public void SuppressedFormingBarShowsOnceAtRestore()
    {
        var h1 = H1(form: true);
        Feed(h1, 0, 500);

        // While production is suppressed, LastBar keeps the forming bar as it was, even though
        // stamp 12 already opens a new bar.
        h1.SuppressPartialBarProduction();
        Feed(h1, 1, 510, 490);
        Feed(h1, 12, 520);
        Assert.Equal(new Bar(Timestamp.From(0), P(500), P(500), P(500), P(500)), h1.LastBar);

        // Restoring publishes the current forming bar at once, and both bars are then listed.
        h1.RestorePartialBarProduction();
        Assert.Equal(new Bar(Timestamp.From(12), P(520), P(520), P(520), P(520)), h1.LastBar);
        Assert.Equal(2, h1.GetBars(Timestamp.From(0), 10).Count());
    }

    [Fact]
    public void BarsThatOpenAParentBarAreMarked()
    {
        var h1 = H1(form: true);
        // m5 names h1 as its parent, so each M5 bar is checked against the starts of H1 bars.
        var m5 = new BarsModel(baseInterval: 5, form: false, parent: h1, baseTickCount: 5);
        for (var stamp = 0; stamp <= 24; stamp++)
        {
            Feed(m5, stamp, 1, 2, 3, 4, 5);
            Feed(h1, stamp, 1, 2, 3, 4, 5);
        }

        // With 12 stamps per H1 bar, parent bars start at 0, 12 and 24; h1 has no parent, so none
        // of its bars is marked.
        Assert.Equal(new[] { 0, 12, 24 }, m5.GetBars(Timestamp.From(0), 100).Where(b => b.startsParentBar).Select(b => b.bar.Timestamp.Stamp));
        Assert.DoesNotContain(h1.GetBars(Timestamp.From(0), 100), b => b.startsParentBar);
    }

    [Fact]
    public void RangeIsThePaddedExtremesOfTheWindowOrCentredOnStart()
    {
        var h1 = H1(form: true);
        // With no bars the range is the start price ± the padding: 500 gives 490 to 510.
        h1.Clear(P(500));
        Assert.Equal((P(490), P(510)), h1.GetRange(10, Timestamp.From(0), 10));

        // Highs and lows by bar: stamp 0 gives 400 and 300, stamp 12 gives 520 and 470, stamp 24
        // gives 530 and 460.
        Feed(h1, 0, 400, 300, 350);
        Feed(h1, 12, 470, 520, 480);
        Feed(h1, 24, 530, 460);

        // Two bars from stamp 12: lowest 460 − 10 = 450, highest 530 + 10 = 540; two bars from
        // stamp 0: 300 − 10 = 290 and 520 + 10 = 530.
        Assert.Equal((P(450), P(540)), h1.GetRange(10, Timestamp.From(12), 2));
        Assert.Equal((P(290), P(530)), h1.GetRange(10, Timestamp.From(0), 2));
    }

    [Fact]
    public void ChartsOpenWithHistoryScrolledToTheLastBar()
    {
        var page = Render<HomePage>();

        Assert.Equal(new[] { 81, 41 }, page.FindAll("svg#price").Select(p => p.QuerySelectorAll("rect").Length));
        Assert.All(page.FindAll("svg#price-layer"), scale => Assert.NotEmpty(scale.QuerySelectorAll("text")));
        Assert.All(page.FindAll("svg#grid"), grid => Assert.NotEmpty(grid.QuerySelectorAll("line")));
        Assert.Equal(2, page.FindAll("svg#close-price line").Count);
        // Each chart's current-price label shows its own model's last close, M5 first, then H1.
        Assert.Equal(new[] { Game.m5.LastBar!.Close.ToString(), Game.m60.LastBar!.Close.ToString() },
            page.FindAll("svg#current-price text").Select(t => t.TextContent));
        Assert.NotEmpty(page.FindAll("svg#parent-bar line"));
    }

    [Fact]
    public async Task StepButtonMovesChartsAndPaperResults()
    {
        // ClickBuy leaves a pending buy, and the first header button makes one step.
        var position = await ClickBuy();

        await Header.FindAll("button")[0].ClickAsync(new());

        Assert.Equal(Timestamp.From(1200), Game.m5.LastBar!.Timestamp);
        Assert.Equal(Game.m5.LastBar.Close.ToString(), Page.Find("svg#current-price text").TextContent);
        Assert.True(position.Opened);
        // The step has opened the position; 10 and 0.1 are the volume and point cost that the
        // settings dialog in ScreenTests shows by default.
        Assert.Equal((BackOffice.CurrentPrice - position.OpenOrder.Price) * 10 * 0.1m, position.PaperAmount);
    }

    /// <summary>
    /// Takes the path data of the last d attribute in the pause icon's SVG markup, which the auto
    /// button shows while it runs.
    /// </summary>
    static string Pause => Regex.Matches(Icons.Material.Outlined.Pause, "d=\"([^\"]+)\"").Last().Groups[1].Value;

    /// <summary>
    /// The test host runs timer ticks on other threads, so a tick already under way may still land.
    /// </summary>
    void AssertNoMoreSteps()
    {
        // The first wait lets a step that had already started land before the stamp is read;
        // during the second wait the stamp must not change.
        Thread.Sleep(700);
        var stamp = Game.m5.LastBar!.Timestamp;
        Thread.Sleep(700);
        Assert.Equal(stamp, Game.m5.LastBar!.Timestamp);
    }

    [Fact]
    public async Task AutoButtonRunsStepsUntilClickedAgain()
    {
        Render<HomePage>();
        var header = RenderHeader();

        // The fourth header button toggles auto mode, and its icon switches to pause while it
        // runs.
        await header.FindAll("button")[3].ClickAsync(new());
        Assert.Contains(Pause, header.FindAll("button")[3].InnerHtml);
        // Steps arrive on timer ticks, so the assertion is retried for up to five seconds.
        header.WaitForAssertion(() => Assert.True(Game.m5.LastBar!.Timestamp.Stamp > 1200), TimeSpan.FromSeconds(5));

        await header.FindAll("button")[3].ClickAsync(new());
        AssertNoMoreSteps();
        Assert.DoesNotContain(Pause, header.FindAll("button")[3].InnerHtml);

        // Auto mode starts again and the components are then disposed; disposal alone must stop
        // the steps.
        await header.FindAll("button")[3].ClickAsync(new());
        await DisposeComponentsAsync();
        AssertNoMoreSteps();
    }

    [Fact]
    public async Task AutoModeStopsWhenAStepClosesAPosition()
    {
        var position = await ClickBuy();
        await Header.FindAll("button")[0].ClickAsync(new());
        // A stop-loss and a take-profit one point either side of the current price put a close
        // within a short move; InvokeAsync runs the changes on the renderer's dispatcher because
        // they re-render the subscribed components.
        await Header.InvokeAsync(() =>
        {
            position.SetStopLossOrder(BackOffice.CurrentPrice - 1);
            position.AddTakeProfitOrder(BackOffice.CurrentPrice + 1, position.Volume);
        });

        await Header.FindAll("button")[3].ClickAsync(new());

        // Auto mode must stop by itself: the pause icon goes away and no further steps come.
        Header.WaitForAssertion(() => Assert.True(position.Closed), TimeSpan.FromSeconds(10));
        Header.WaitForAssertion(() => Assert.DoesNotContain(Pause, Header.FindAll("button")[3].InnerHtml));
        AssertNoMoreSteps();
    }

    [Fact]
    public async Task OrderLevelsAreDashedUntilActiveAndTaggedOnTheScale()
    {
        var position = await ClickBuy();
        // The stop-loss five points below the entry is created while the position is still
        // pending.
        await Page.InvokeAsync(() => position.SetStopLossOrder(BackOffice.CurrentPrice - 5));

        var lines = Page.FindAll("svg#orders-levels line");
        // The open order is Active and drawn solid; the stop-loss, still waiting, is drawn dashed.
        Assert.Equal(new[] { false, true }, lines.Take(2).Select(l => l.HasAttribute("stroke-dasharray")));
        Assert.Contains("l5 5 ", Page.Find("svg#orders-levels path").GetAttribute("d"));
        Assert.Equal(4, Page.FindAll("svg#orders-price text").Count);

        // The step opens the position and activates the stop-loss, so with the position selected
        // no level is dashed.
        await Header.FindAll("button")[0].ClickAsync(new());
        await Page.InvokeAsync(() => Game.Select(position));
        Assert.DoesNotContain(Page.FindAll("svg#orders-levels line"), l => l.HasAttribute("stroke-dasharray"));
    }
}
