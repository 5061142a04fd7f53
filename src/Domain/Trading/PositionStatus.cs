/*
 * A position goes from Pending to Opened to Closed; a pending position can also go straight to
 * Closed.
 */
namespace Workshop.Domain.Trading;

public enum PositionStatus
{
    Pending,
    Opened,
    Closed
}
