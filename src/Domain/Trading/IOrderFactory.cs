/*
 * Creates an order for a position; the factory chooses its starting status.
 */
namespace Workshop.Domain.Trading;

public interface IOrderFactory
{
    Order Create(Position position, OrderType type, Price price, Volume volume);
}
