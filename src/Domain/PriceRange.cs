namespace Workshop.Domain;

/// <summary>
/// The span the price moved through from one tick to the next, in either direction.
/// </summary>
public readonly record struct PriceRange(Price From, Price To)
{
    public bool Contains(Price price) => From <= To ? From <= price && price <= To : To <= price && price <= From;
}
