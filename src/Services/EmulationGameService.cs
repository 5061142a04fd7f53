/*
 * Runs a price game by turning a random walk of integer prices into ticks, feeding each tick to
 * the back office and to a 5-interval and a 60-interval bar model. Each emulation step uses one
 * timestamp and several ticks. After a step, subscribers to the game state are notified. Back
 * office changes and position closes come back through subscriptions set up in the constructor.
 * The service also tracks which position is selected and which one has its editor open, and raises
 * separate events for selection changes and finished emulation runs.
 */
using MudBlazor;
using Workshop.Domain;
using Workshop.Domain.Trading;

#pragma warning disable CS8625
#pragma warning disable CS8618

namespace Workshop.Client.Services
{
    public class EmulationGameService : IEmulationGameService
    {
        readonly INotificationService notificationService;
        IIdentityProvider identityProvider;
        IOrderFactory orderFactory;
        public IBackOffice BackOffice => backOffice;
        Action? gameStateChanged;
        /// <summary>
        /// Step counter used as the timestamp of each step; StartNewGame sets it to 0, and each
        /// step post-increments it.
        /// </summary>
        int stamp;
        readonly BackOffice backOffice;
        Price? lastPrice;
        /// <summary>
        /// Current price as a whole number; each tick changes it by at most 2 either way.
        /// </summary>
        int price;
        const byte precision = 0;
        /// <summary>
        /// Ticks per emulation step, also passed to both bar models.
        /// </summary>
        const uint baseTickCount = 5;
        public BarsModel m5 { get; private set; }
        public BarsModel m60 { get; private set; }
        public IEnumerable<(uint, string)> Messages => notificationService.Messages.Reverse();

        public IOrdersModel Orders { get; }
        private bool Emulate(Timestamp timestamp)
        {
            // The seed adds the step's stamp to the current millisecond, so two steps run in the
            // same millisecond still get different seeds.
            var rand = new Random((int)(DateTime.Now.Millisecond + timestamp.Stamp));

            // This is paired with the restore call after the loop, so m60 is only affected for the
            // ticks of this one step.
            m60.SuppressPartialBarProduction();
            bool gameFinished = false;
            for (int i = 0; i < baseTickCount; i++)
            {
                // chance is 0 to 9 and deviation is 0 to 2; chance 5 to 9 flips the sign, so with
                // chance 7 and deviation 2 the price drops by 2.
                var chance = rand.Next(0, 10);
                var deviation = rand.Next(0, 3);

                if (chance >= 5)
                    deviation = -deviation;

                price = price + deviation;
                var tickPrice = Price.From(price, precision);

                // Once a tick reports the game finished, the result for the whole step stays true.
                gameFinished = gameFinished || Apply(tickPrice);
                m5.Apply(tickPrice, timestamp);
                m60.Apply(tickPrice, timestamp);
            }
            m60.RestorePartialBarProduction();

            gameStateChanged.Invoke();
            return gameFinished;
        }

        /// <summary>
        /// The first tick after a reset only records its price. Each later tick sends the range
        /// from the previous price to the new one to the back office. For example, 100 followed by
        /// 102 gives the range 100 to 102. The back office's result says whether the game finished.
        /// </summary>
        private bool Apply(Price nextPrice)
        {
            if (!lastPrice.HasValue)
            {
                lastPrice = nextPrice;
                return false;
            }
            var priceRange = new PriceRange(lastPrice.Value, nextPrice);
            bool gameFinished = backOffice.Hit(priceRange);
            lastPrice = nextPrice;
            return gameFinished;
        }
        public EmulationGameService(INotificationService notificationService)
        {
            this.notificationService = notificationService;

            // m60 is built first because m5 takes it as its parent.
            m60 = new BarsModel(baseInterval: 60, form: true, parent: null, baseTickCount: baseTickCount);
            m5 = new BarsModel(baseInterval: 5, form: false, parent: m60, baseTickCount: baseTickCount);

            identityProvider = new IdentityProvider();
            orderFactory = new OrderFactory(identityProvider);

            Settings = new GameSettings(5, 10, 0.1m, 10);
            // The back office needs Settings, so Settings must be assigned first. Orders is
            // created after it because OrdersModel subscribes to the back office in its
            // constructor.
            backOffice = new(Settings, identityProvider, orderFactory, notificationService);

            Orders = new OrdersModel(backOffice, this);
            backOffice.Subscribe(OnBackOfficeChanged);

            backOffice.SubscribeOnPositionClosed(OnPositionClosed);
        }
        /// <summary>
        /// Clears the selection only when the selected position closes fully; after a partial close
        /// it stays selected.
        /// </summary>
        void OnPositionClosed(IPosition position, bool partially)
        {
            if (PositionHasSelected(position) && partially == false)
                Select(null);
        }
        public IPosition AddPosition(TradeDirection direction, Price openPrice, Volume volume, decimal pointCost)
        {
            return backOffice.AddPosition(direction, openPrice, volume, pointCost);
        }
        public ICollection<IPosition> Positions => backOffice.Positions;
        /// <summary>
        /// Pending positions are left out, and DefaultIfEmpty makes the sum 0 when no position
        /// qualifies.
        /// </summary>
        public decimal PaperAmount => Positions.Where(p => p.Status != PositionStatus.Pending).Select(p => p.PaperAmount).DefaultIfEmpty().Sum();
        public decimal FixedAmount => Positions.Where(p => p.Status != PositionStatus.Pending).Select(p => p.FixedAmount).DefaultIfEmpty().Sum();
        public decimal TotalAmount => PaperAmount + FixedAmount;
        public int PositionCount => Positions.Where(p => p.Status == PositionStatus.Closed).Count();
        /// <summary>
        /// The counts take closed positions only. Zero results count as profit here; loss counts only
        /// strictly negative amounts.
        /// </summary>
        public decimal ProfitAmount => Positions.Select(p => p.FixedAmount).Where(a => a >= 0).DefaultIfEmpty().Sum();
        public int ProfitCount => ClosedPositions.Where(p => p.FixedAmount >= 0).Count();
        public decimal LossAmount => Positions.Select(p => p.FixedAmount).Where(a => a < 0).Select(a => Math.Abs(a)).DefaultIfEmpty().Sum();
        public int LossCount => ClosedPositions.Where(p => p.FixedAmount < 0).Count();
        /// <summary>
        /// Pending positions count here as well as opened ones.
        /// </summary>
        public IEnumerable<IPosition> OpenedPositions => Positions.Where(p => p.Pending || p.Opened);
        public IPosition SelectedPosition => selectedPosition;
        public Workshop.Domain.GameSettings Settings { get; }

        public void Subscribe(Action onGameStateChanged)
        {
            gameStateChanged += onGameStateChanged;
        }
        public void Unsubscribe(Action onGameStateChanged)
        {
            gameStateChanged -= onGameStateChanged;
        }
        /// <summary>
        /// Resets the price walk, the stamp, both bar models and the back office, then runs 1200
        /// steps of 5 ticks each, which is 6000 ticks in all.
        /// </summary>
        public void StartNewGame(int price)
        {
            this.price = price;
            this.stamp = 0;
            var start = Price.From(price, precision);
            m5.Clear(start);
            m60.Clear(start);
            backOffice.Clear();
            GameEmulation(1200);
        }

        Action? OnEmulationFinished;
        Action? OnSelectionChanged;

        public void SubscribeOnEmulationFinished(Action action) => OnEmulationFinished += action;
        public void SubscribeOnSelectionChanged(Action action) => OnSelectionChanged += action;
        public void UnsubscribeOnEmulationFinished(Action action) => OnEmulationFinished -= action;
        public void UnsubscribeOnSelectionChanged(Action action) => OnSelectionChanged -= action;
        /// <summary>
        /// Runs exactly one step and returns whether the game finished during it.
        /// </summary>
        public bool EmulateM5()
        {
            return GameEmulation(1);
        }

        /// <summary>
        /// Clears the selection first, which raises the selection event. Emulate is called before
        /// the OR, so every step still runs after the game has finished. For example, a count of 3
        /// from stamp 0 uses stamps 0, 1 and 2 and leaves stamp at 3.
        /// </summary>
        private bool GameEmulation(int count)
        {
            Select(null);
            var gameFinished = false;
            for(int i = 0; i < count; i++)
            {
                gameFinished = Emulate(Timestamp.From(stamp++)) || gameFinished;
            }
            OnEmulationFinished?.Invoke();
            return gameFinished;
        }

        IPosition? selectedPosition;

        /// <summary>
        /// Unlike Select(null), this does not raise the selection event.
        /// </summary>
        public void ResetSelectedPosition()
        {
            selectedPosition = null;
        }
        public void Select(IPosition? position)
        {
            selectedPosition = position;
            OnSelectionChanged?.Invoke();
        }

        public bool PositionHasSelected(IPosition position) => selectedPosition == position;

        public Price GetClosestStopLossPrice(TradeDirection direction)
        {
            return backOffice.GetClosestStopLossPrice(direction);
        }

        public Price GetClosestTakeProfitPrice(TradeDirection direction)
        {
            return backOffice.GetClosestTakeProfitPrice(direction);
        }

        /// <summary>
        /// Opens the position at the back office's current price with the maximum volume from
        /// Settings, then selects it. The toggle opens its editor, because a new position cannot
        /// already be the one being edited.
        /// </summary>
        public IPosition OpenSellPosition()
        {
            var position = backOffice.AddPosition(TradeDirection.Sell, backOffice.CurrentPrice, Settings.MaxVolume, Settings.PointCost);
            Select(position);
            ToggleEditor(position);
            return position;
        }
        public IPosition OpenBuyPosition()
        {
            var position = backOffice.AddPosition(TradeDirection.Buy, backOffice.CurrentPrice, Settings.MaxVolume, Settings.PointCost);
            Select(position);
            ToggleEditor(position);
            return position;
        }

        IPosition? editPosition;
        public IPosition? EditPosition => editPosition;
        public IEnumerable<IPosition> ClosedPositions => Positions.Where(p => p.Closed);

        public void ToggleEditor(IPosition position)
        {
            // Toggling the position being edited closes the editor; toggling any other position
            // moves the editor to it.
            editPosition = editPosition == position ? null : position;
        }

        public bool PositionEditorOpened(IPosition position) => editPosition == position;

        /// <summary>
        /// Forwards every back office change to the game state subscribers.
        /// </summary>
        private void OnBackOfficeChanged()
        {
            gameStateChanged.Invoke();
        }
    }
}
