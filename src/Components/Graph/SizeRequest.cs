/*
 * Length request for a layout child: fixed means an exact pixel length, and fluid means a weight
 * for sharing leftover space. Equality compares value and kind rather than reference.
 */
using System.Diagnostics.CodeAnalysis;

namespace Workshop.Client.Components.Graph;

public class SizeRequest
{
    public static SizeRequest Fixed(int value) => new(value, true);

    public static SizeRequest Fluid(int value) => new(value);

    public SizeRequest(int value, bool fixedLength = false)
    {
        Value = value;
        IsFixed = fixedLength;
    }

    public bool IsFixed { get; }

    public int Value { get; }

    public static bool operator ==(SizeRequest left, SizeRequest right)
        => left.Value == right.Value && left.IsFixed == right.IsFixed;

    public static bool operator !=(SizeRequest left, SizeRequest right)
        => !(left == right);

    /// <summary>
    /// Scales the value to pixels, e.g. Fluid(2) * 66 = 132.
    /// </summary>
    public static int operator *(SizeRequest request, int factor) => request.Value * factor;

    public static SizeRequest operator +(SizeRequest left, SizeRequest right)
    {
        // Sums require matching kinds, so mixing fixed and fluid throws; Fixed(10) + Fixed(5)
        // gives Fixed(15).
        if (left.IsFixed != right.IsFixed)
            throw new ArgumentException($"Unable to add size requests: left size request ({left.IsFixed}) should be of the same type as of right ({right.IsFixed}) one.)");

        return new SizeRequest(left.Value + right.Value, left.IsFixed);
    }

    public override bool Equals(object? obj) => ReferenceEquals(this, obj) || obj is not null && this == (SizeRequest)obj;
}
