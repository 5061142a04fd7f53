/*
 * Shows components the back office's live orders and lets them subscribe to changes.
 */
namespace Workshop.Domain.Trading;

public interface IBackOffice
{
    IEnumerable<IOrder> Orders { get; }
    void Subscribe(Action handler);
}
