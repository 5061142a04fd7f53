namespace Workshop.Domain;

/// <summary>
/// Distances are in points from the current price; PointCost is the money one point of one
/// contract is worth.
/// </summary>
public record GameSettings(uint StopLossDistancePoints, uint TakeProfitDistancePoints, decimal PointCost, uint MaxVolume);
