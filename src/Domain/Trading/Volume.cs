/*
 * Wraps a uint count with addition and with comparison on Amount; the implicit conversion lets
 * uint literals such as 0u start a sum.
 */
namespace Workshop.Domain.Trading;

/// <summary>
/// A number of contracts.
/// </summary>
public readonly record struct Volume(uint Amount)
{
    public static Volume From(uint amount) => new(amount);

    public static implicit operator Volume(uint amount) => new(amount);

    /// <summary>
    /// When the amounts are equal it returns right, which holds the same value.
    /// </summary>
    public static Volume Max(Volume left, Volume right) => left > right ? left : right;

    public static Volume operator +(Volume left, Volume right) => new(left.Amount + right.Amount);

    public static bool operator >(Volume left, Volume right) => left.Amount > right.Amount;
    public static bool operator <(Volume left, Volume right) => left.Amount < right.Amount;

    public override string ToString() => Amount.ToString();
}
