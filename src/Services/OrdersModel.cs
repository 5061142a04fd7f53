/*
 * Provides the list of orders shown to the user. When a position is selected in the game service,
 * the list holds only that position's orders; otherwise it holds every order from the back office.
 * Changes in the back office and changes of selection are both passed on to this model's own
 * subscribers.
 */
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Services
{
    public class OrdersModel : IOrdersModel
    {
        readonly IBackOffice backOffice;
        readonly IEmulationGameService game;

        Action? subscription;

        public OrdersModel(IBackOffice backOffice, IEmulationGameService game)
        {
            this.backOffice = backOffice;
            this.game = game;

            backOffice.Subscribe(RaiseUpdateEvent);
            game.SubscribeOnSelectionChanged(RaiseUpdateEvent);
        }
        /// <summary>
        /// The choice is made on each read, so the result follows the current selection.
        /// </summary>
        public IEnumerable<IOrder> Orders => InSelectionMode ? GetPositionOrders(game.SelectedPosition) : backOffice.Orders;

        public bool InSelectionMode => game.SelectedPosition != null;

        /// <summary>
        /// Yields the open order first, then the stop-loss order if there is one, then each
        /// take-profit order.
        /// </summary>
        private IEnumerable<IOrder> GetPositionOrders(IPosition position)
        {
            yield return position.OpenOrder;
            if (position.StopLossOrder != null)
                yield return position.StopLossOrder;
            foreach (var order in position.TakeProfitOrders)
                yield return order;
        }
        private void RaiseUpdateEvent()
        {
            subscription?.Invoke();
        }

        public void Subscribe(Action handler)
        {
            subscription += handler;
        }

        public void Unsubscribe(Action handler)
        {
            subscription -= handler;
        }

        /// <summary>
        /// Outside selection mode the range comes back unchanged. Otherwise it is widened to
        /// include every order price plus the padding. For example, low 100 and high 120 with
        /// orders at 95 and 130 and a padding of 5 give (90, 135). The open order is always
        /// yielded, so the list is never empty here.
        /// </summary>
        public (Price, Price) TryExtendPriceRange(Price low, Price high, uint padding)
        {            
            if(InSelectionMode == false)
                return (low, high);

            var orders = Orders.ToList();
            var ordersLow = orders.Select(o => o.Price).DefaultIfEmpty().Min();
            var ordersHigh = orders.Select(o => o.Price).DefaultIfEmpty().Max();

            ordersLow -= padding;
            ordersHigh += padding;

            return (low < ordersLow ? low : ordersLow, high > ordersHigh ? high : ordersHigh);
        }

    }
}
