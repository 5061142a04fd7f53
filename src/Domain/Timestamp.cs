namespace Workshop.Domain;

/// <summary>
/// The number of an emulation step. Every tick of one step shares its stamp.
/// </summary>
public readonly record struct Timestamp(int Stamp)
{
    public static Timestamp From(int stamp) => new(stamp);

    public static long operator -(Timestamp left, Timestamp right) => (long)left.Stamp - right.Stamp;
    public static Timestamp operator +(Timestamp timestamp, uint stamps) => new((int)(timestamp.Stamp + stamps));

    public static bool operator >=(Timestamp left, Timestamp right) => left.Stamp >= right.Stamp;
    public static bool operator <=(Timestamp left, Timestamp right) => left.Stamp <= right.Stamp;
}
