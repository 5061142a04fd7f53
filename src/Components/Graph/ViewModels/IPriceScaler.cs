/*
 * Returns price marks as value, endOfRank flag and coordinate for a given minMarkDistance.
 */
using Workshop.Domain;

namespace Workshop.Client.Components.Graph.ViewModels;

public interface IPriceScaler
{
    IEnumerable<(Price value, bool endOfRank, double coordinate)> GetRanks(uint minMarkDistance);
}
