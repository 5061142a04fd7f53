/*
 * Maps prices onto a vertical pixel range and picks evenly spaced price marks for an axis; the
 * range and the height are set separately through the two Update methods.
 */
using Workshop.Domain;

namespace Workshop.Client.Components.Graph.ViewModels;

public class PriceScaler : IPriceScaler
{
    public Price High { get; private set; }

    public Price Low { get; private set; }

    public double Height { get; private set; }

    public void UpdatePriceRange(Price low, Price high)
    {
        Low = low;
        High = high;
    }

    public void UpdateHeight(double height) => Height = height;

    public double GetY(Price price)
    {
        double priceDifference = High - Low;

        var priceDifferenceFactor = (price - Low) / priceDifference;

        // High maps to 0 and Low to Height: with Low 100, High 200 and Height 400, price 150 gives
        // 400 * (1 - 0.5) = 200.
        return Height * (1 - priceDifferenceFactor);
    }

    public IEnumerable<(Price value, bool endOfRank, double coordinate)>
        GetRanks(uint minMarkDistance)
    {
        var (rank, nextRank) = GetRank(minMarkDistance);

        // endOfRank marks prices that are also multiples of the larger step.
        for (var price = Low.NextRankPrice(rank); price <= High; price += rank)
            yield return (price, price.IsOfRank(nextRank), GetY(price));
    }

    /// <summary>
    /// Rank steps through 1, 5, 10, 50, 100… until the marks are at least minMarkDistance apart.
    /// NextRank is the following step, so 5 pairs with 10.
    /// </summary>
    public (uint Rank, uint NextRank) GetRank(uint minMarkDistance)
    {
        uint scale = 1;

        uint NextScale() => scale switch
        {
            1 => 5,
            5 => 2,
            _ => 5
        };

        uint rank = 1;

        var priceDifference = High - Low;

        double distance;

        do
        {
            rank *= scale;
            scale = NextScale();
            var numberOfMarks = (long)(priceDifference / rank);
            // For a range of 1000 over 400 pixels with a minimum of 30, ranks 1, 5, 10 and 50 give
            // gaps of 0.4, 2, 4 and 20. Rank 100 gives 40, which ends the loop and returns (100,
            // 500).
            distance = Height / numberOfMarks;
        } while (distance < minMarkDistance);

        return (rank, rank * scale);
    }
}
