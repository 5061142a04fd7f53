namespace Workshop.Domain;

/// <summary>
/// A candle: the first, highest, lowest and last price of the ticks from Timestamp on.
/// </summary>
public record Bar(Timestamp Timestamp, Price Open, Price High, Price Low, Price Close);
