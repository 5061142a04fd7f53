/*
 * Reports trade events to the user as snackbar pop-ups and also keeps every message in a list in
 * arrival order, each paired with its position id. Executed orders are shown with a severity that
 * depends on the position's fixed result. Position closes are shown with the default severity.
 */
using MudBlazor;
using Workshop.Domain;
using Workshop.Domain.Trading;

namespace Workshop.Client.Services
{
    public class NotificationService : INotificationService
    {
        readonly ISnackbar snackbar;
        readonly List<(uint, string)> messages;
        public NotificationService(ISnackbar snackbar)
        {
            // The pop-ups are filled, shown at the bottom center, stay visible for 2000 ms and
            // take 500 ms to hide.
            snackbar.Configuration.SnackbarVariant = Variant.Filled;
            snackbar.Configuration.PositionClass = "mud-snackbar-location-bottom-center";
            snackbar.Configuration.HideTransitionDuration = 500;
            snackbar.Configuration.VisibleStateDuration = 2000;

            this.snackbar = snackbar;
            this.messages = new List<(uint, string)>();
        }
        /// <summary>
        /// A positive fixed amount gives Success, a negative one gives Error, and exactly zero
        /// stays Info.
        /// </summary>
        Severity GetSeverity(IPosition position)
        {
            Severity severity = Severity.Info;
            if (position.FixedAmount > 0)
                severity = Severity.Success;
            else if (position.FixedAmount < 0)
                severity = Severity.Error;
            return severity;
        }
        public void NotifyOrderExecuted(IOrder order)
        {
            var severity = GetSeverity(order.Position);
            string orderState = string.Empty;
            // Open and take-profit orders get their own text; every other order type uses the
            // stop-loss text.
            switch (order.Type)
            {
                case OrderType.Open:
                    orderState = $"Открытие по цене {order.Price} в объеме {order.Volume} контрактов";
                    break;
                case OrderType.TakeProfit:
                    orderState = $"Отработка тейк-профит ордера по цене {order.Price} в объеме {order.Volume} контрактов";
                    break;
                default:
                    orderState = $"Отработка стоп-лосс ордера по цене {order.Price} в объеме {order.Volume} контрактов";
                    break;
            }
            snackbar.Add($"Позиция {order.Position.Id}: {orderState}", severity);
            // The log keeps only the text, without the "position id" prefix shown in the pop-up,
            // because the id is stored in the tuple.
            messages.Add((order.Position.Id, orderState));
        }
        public IEnumerable<(uint, string)> Messages => messages;

        public void NotifyPositionClosed(IPosition position, bool partially)
        {
            string closing = "Закрыта";
            // A partial close reports the volume still left in the position.
            if(partially)
                closing += $" частично, остаток {position.Volume} контрактов";
            else
                closing += " полностью";
            snackbar.Add($"Позиция {position.Id}: {closing}");
            messages.Add((position.Id, closing));
        }

        /// <summary>
        /// Opening a position produces no pop-up and no log entry.
        /// </summary>
        public void NotifyPositionOpened(IPosition position)
        {
        }
    }
}
