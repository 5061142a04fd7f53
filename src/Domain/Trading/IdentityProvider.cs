namespace Workshop.Domain.Trading;

/// <summary>
/// Numbers positions and orders separately, each from 1.
/// </summary>
public class IdentityProvider : IIdentityProvider
{
    uint positionId;
    uint orderId;

    public uint NextPositionId() => ++positionId;
    public uint NextOrderId() => ++orderId;
}
