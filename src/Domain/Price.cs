using System.Globalization;

namespace Workshop.Domain;

/// <summary>
/// A price in whole points. Precision is the number of decimals the points are printed with, so
/// 12345 with precision 2 prints as 123.45.
/// </summary>
public readonly record struct Price(uint Value, byte Precision) : IComparable<Price>
{
    public static Price From(long value, byte precision = 0) => new((uint)value, precision);

    /// <summary>
    /// The distance in points, negative when the right price is higher.
    /// </summary>
    public static long operator -(Price left, Price right) => (long)left.Value - right.Value;

    public static Price operator +(Price price, uint points) => price with { Value = price.Value + points };
    public static Price operator -(Price price, uint points) => price with { Value = price.Value - points };

    public static bool operator <(Price left, Price right) => left.Value < right.Value;
    public static bool operator >(Price left, Price right) => left.Value > right.Value;
    public static bool operator <=(Price left, Price right) => left.Value <= right.Value;
    public static bool operator >=(Price left, Price right) => left.Value >= right.Value;

    public int CompareTo(Price other) => Value.CompareTo(other.Value);

    /// <summary>
    /// The first multiple of rank at or above this price: 501 with rank 5 gives 505.
    /// </summary>
    public Price NextRankPrice(uint rank) => this with { Value = (Value + rank - 1) / rank * rank };

    public bool IsOfRank(uint rank) => Value % rank == 0;

    public override string ToString() =>
        new decimal(unchecked((int)Value), 0, 0, false, Precision).ToString(CultureInfo.InvariantCulture);
}
