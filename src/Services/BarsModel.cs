/*
 * Builds and serves bars from price ticks. Apply folds each tick into the bar being formed and,
 * depending on form and the suppression flag, publishes it into the bar list, where a bar with the
 * same timestamp as the last one replaces it. GetBars and GetRange read a window of the published
 * bars for drawing. SuppressPartialBarProduction and RestorePartialBarProduction pause and resume
 * publishing of the forming bar.
 */
using Workshop.Client.Components.Graph.Models;
using Workshop.Domain;

namespace Workshop.Client.Services
{
    /// <summary>
    /// Builds candles from the price ticks. A bar spans StampsPerBar stamps and starts at a stamp
    /// that is a multiple of it. With form set, the forming bar shows as it grows; otherwise a bar
    /// shows once all its baseInterval ticks are in.
    /// </summary>
    public class BarsModel : IBarsModel, IBarFlowModel
    {
        readonly uint baseInterval;
        readonly bool form;
        readonly BarsModel? parent;
        readonly List<Bar> bars = new();
        Bar? forming;
        uint formingTicks;
        bool suppressed;
        Price start;

        public BarsModel(uint baseInterval, bool form, BarsModel? parent, uint baseTickCount)
        {
            this.baseInterval = baseInterval;
            this.form = form;
            this.parent = parent;
            // Integer division: a baseInterval of 60 with a baseTickCount of 4 gives 15 stamps per
            // bar.
            StampsPerBar = baseInterval / baseTickCount;
        }

        public uint StampsPerBar { get; }

        public Bar? LastBar => bars.LastOrDefault();

        public void Apply(Price price, Timestamp timestamp)
        {
            // Rounds the stamp down to its bar's start: with 15 stamps per bar, stamp 37 falls
            // into the bar at 30.
            var barStart = Timestamp.From(timestamp.Stamp - timestamp.Stamp % (int)StampsPerBar);
            // A new bar starts on the first tick, after Clear, or once the stamp crosses into the
            // next slot.
            if (forming == null || forming.Timestamp != barStart)
            {
                forming = new Bar(barStart, price, price, price, price);
                formingTicks = 0;
            }
            else
            {
                forming = forming with
                {
                    High = price > forming.High ? price : forming.High,
                    Low = price < forming.Low ? price : forming.Low,
                    Close = price
                };
            }
            formingTicks++;

            // Without form, a bar is published only when its tick count hits baseInterval exactly,
            // so a slot with fewer ticks never shows.
            if (form ? !suppressed : formingTicks == baseInterval)
                Publish(forming);
        }

        private void Publish(Bar bar)
        {
            // A forming bar that is published again updates its entry in place rather than adding
            // a duplicate.
            if (bars.Count > 0 && bars[^1].Timestamp == bar.Timestamp)
                bars[^1] = bar;
            else
                bars.Add(bar);
        }

        /// <summary>
        /// Empties the model; until new bars come, ranges are centred on start.
        /// </summary>
        public void Clear(Price start)
        {
            bars.Clear();
            forming = null;
            this.start = start;
        }

        public void SuppressPartialBarProduction() => suppressed = true;

        public void RestorePartialBarProduction()
        {
            suppressed = false;
            // Publishes whatever the bar grew to while suppressed.
            if (form && forming != null)
                Publish(forming);
        }

        public IEnumerable<(Bar bar, bool startsParentBar)> GetBars(Timestamp start, uint maxBars)
        {
            return bars
                .SkipWhile(b => b.Timestamp - start < 0)
                .Take((int)maxBars)
                .Select(b => (b, parent != null && b.Timestamp.Stamp % parent.StampsPerBar == 0));
        }

        public (Price low, Price high) GetRange(uint padding, Timestamp start, uint maxBars)
        {
            var window = GetBars(start, maxBars).Select(b => b.bar).ToList();
            if (window.Count == 0)
                return (this.start - padding, this.start + padding);
            return (window.Min(b => b.Low) - padding, window.Max(b => b.High) + padding);
        }
    }
}
