namespace Workshop.Domain.Trading;

/// <summary>
/// Orders of a pending position wait as Created and become Active once it opens; only Active
/// orders execute.
/// </summary>
public enum OrderStatus
{
    Created,
    Active,
    Executed
}
