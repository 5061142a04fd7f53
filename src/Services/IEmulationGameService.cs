/*
 * The game as the pages use it: the two bar models m5 and m60, the orders model, the settings and
 * the messages. It also holds the positions, split into opened and closed with profit and loss
 * totals, plus the selection and the editor state of each position. Every Subscribe has a matching
 * Unsubscribe, because a handler that stays registered keeps its component reachable from the
 * service.
 */
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Services
{
    public interface IEmulationGameService
    {
        BarsModel m5 { get; }
        BarsModel m60 { get; }
        IOrdersModel Orders { get; }
        GameSettings Settings { get; }
        IEnumerable<(uint, string)> Messages { get; }
        IEnumerable<IPosition> OpenedPositions { get; }
        IEnumerable<IPosition> ClosedPositions { get; }
        IPosition SelectedPosition { get; }
        decimal TotalAmount { get; }
        int PositionCount { get; }
        decimal ProfitAmount { get; }
        int ProfitCount { get; }
        decimal LossAmount { get; }
        int LossCount { get; }
        void StartNewGame(int price);
        bool EmulateM5();
        IPosition OpenBuyPosition();
        IPosition OpenSellPosition();
        Price GetClosestStopLossPrice(TradeDirection direction);
        Price GetClosestTakeProfitPrice(TradeDirection direction);
        void Select(IPosition? position);
        bool PositionHasSelected(IPosition position);
        void ToggleEditor(IPosition position);
        bool PositionEditorOpened(IPosition position);
        void Subscribe(Action onGameStateChanged);
        void Unsubscribe(Action onGameStateChanged);
        void SubscribeOnEmulationFinished(Action action);
        void UnsubscribeOnEmulationFinished(Action action);
        void SubscribeOnSelectionChanged(Action action);
        void UnsubscribeOnSelectionChanged(Action action);
    }
}
