/*
 * Receives the back office's order and position events and exposes the resulting messages by
 * position id.
 */
using Workshop.Domain.Trading;

namespace Workshop.Client.Services
{
    public interface INotificationService
    {
        void NotifyOrderExecuted(IOrder order);
        void NotifyPositionClosed(IPosition position, bool partially);
        void NotifyPositionOpened(IPosition position);
        /// <summary>
        /// (position id, text), oldest first.
        /// </summary>
        IEnumerable<(uint, string)> Messages { get; }
    }
}
