/*
 * Hands out the ids for new positions and orders.
 */
namespace Workshop.Domain.Trading;

public interface IIdentityProvider
{
    uint NextPositionId();
    uint NextOrderId();
}
