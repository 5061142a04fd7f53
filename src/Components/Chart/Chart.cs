/*
 * Holds geometry value types and chart property objects that map prices to vertical pixel
 * positions and timestamps to horizontal ones. PanelProps holds a panel's size.
 * PriceScalePanelProps adds a PriceScale built from that height, and PricePanelProps adds a
 * TimeScale built from the width and reads bars and price ranges from an IBarsModel. ChartProps
 * also exposes the bars and orders models. UpdatePriceRange and UpdateTimeRange change the ranges
 * in place, so later Scale, GetMarks and GetBars calls use the new values.
 */
using Workshop.Client.Components.Graph.ViewModels;
using Workshop.Client.Services;
using Workshop.Domain;

namespace Workshop.Client.Components.Chart;

public struct Location
{
    public static Location From(double x, double y)
        => new Location(x, y);

    public Location(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; }
    public double Y { get; }
}

public struct Rect
{
    public static Rect From(double width, double height) => new(width, height);

    public Rect(double width, double height)
    {
        Width = width;
        Height = height;
    }

    public double Width { get; }
    public double Height { get; }
}

public struct Area
{
    public static Area From(double x, double y, double width, double height)
        => new Area(
            Location.From(x, y),
            Rect.From(width, height));

    public Area(Location location, Rect rect)
    {
        Location = location;
        Rect = rect;
    }

    public Location Location { get; }
    public Rect Rect { get; }

    public double X => Location.X;
    public double Y => Location.Y;
    public double Width => Rect.Width;
    public double Height => Rect.Height;

    public static bool operator ==(Area left, Area right) => left.Equals(right);
    public static bool operator !=(Area left, Area right) => !left.Equals(right);
    /// <summary>
    /// Two areas are equal only when X, Y, Width and Height all match exactly as doubles; any
    /// argument that is not an Area, including null, gives false.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is not Area area)
        {
            return false;
        }
        return X == area.X && Y == area.Y && Width == area.Width && Height == area.Height;
    }
    public override string ToString() => $"{X}, {Y}, {Width}, {Height}";
}

public class PricePanelProps : PriceScalePanelProps
{
    private TimeScale timeScale;
    private IBarsModel barsModel;

    public uint MaxBars { get; }

    public PricePanelProps(
        Rect rect,
        Price low,
        Price high,
        Timestamp start,
        uint maxBars,
        IBarsModel barsModel,
        uint minPriceMarkDistance) : base(rect, low, high, minPriceMarkDistance)
    {
        // The time scale takes the panel width only here, while the start time and bar count can
        // later change through UpdateTimeRange.
        timeScale = new TimeScale(start, rect.Width, maxBars, barsModel.StampsPerBar);
        MaxBars = maxBars;
        this.barsModel = barsModel;
    }

    public IEnumerable<(Bar bar, bool startsParentBar)> GetBars()
    {
        // Passes the time scale's current start and bar count to the model, so the window follows
        // the last UpdateTimeRange call.
        return barsModel.GetBars(timeScale.Start, timeScale.MaxBars);
    }

    public (Price low, Price high) GetPriceRange(uint padding)
    {
        return barsModel.GetRange(padding, timeScale.Start, MaxBars);
    }

    public void UpdateTimeRange(Timestamp start, uint maxBars)
    {
        timeScale.UpdateTimeRange(start, maxBars);
    }

    public double Scale(Timestamp timestamp) => timeScale.GetX(timestamp);
    public double CandleWidth => timeScale.CandleWidth;
    public Bar LastBar => barsModel.LastBar;
}

public class ChartProps : PricePanelProps
{
    public ChartProps(
        Rect rect,
        Price low,
        Price high,
        Timestamp left,
        uint maxBars,
        IBarsModel barsModel,
        uint minPriceMarkDistance,
        IOrdersModel ordersModel) : base(rect, low, high, left, maxBars, barsModel, minPriceMarkDistance)
    {
        BarsModel = barsModel;
        OrdersModel = ordersModel;
    }

    public IBarsModel BarsModel { get; }
    public IOrdersModel OrdersModel { get; }
}

public class PriceScale
{
    public PriceScale(
        Price low,
        Price high,
        double height)
    {
        Low = low;
        High = high;
        Height = height;
    }

    public Price High { get; private set; }
    public Price Low { get; private set; }
    public double Height { get; }

    public void UpdatePriceRange(Price low, Price high)
    {
        Low = low;
        High = high;
    }

    public double GetY(Price price)
    {
        // Maps Low to Height and High to 0, because SVG y grows downward: with Low 100, High 200
        // and Height 400, a price of 150 gives 400 * (1 - 0.5) = 200.
        double span = High - Low;
        var priceRel = (price - Low) / span;
        return Height * (1 - priceRel);
    }

    public IEnumerable<(Price rankedPrice, bool isOfNextRank, double y)> GetRanks(uint minMarkDistance)
    {
        // Yields marks lazily from Low.NextRankPrice(rank) up to High inclusive, stepping by rank,
        // and flags those that are also of nextRank so callers can emphasise them.
        var (rank, nextRank) = GetRank(minMarkDistance);
        var price = Low.NextRankPrice(rank);
        while (price <= High)
        {
            yield return (price, price.IsOfRank(nextRank), GetY(price));
            price += rank;
        }
    }

    /// <summary>
    /// Grows the mark step through 1, 5, 10, 50, 100, ... until neighbouring marks are at least
    /// minMarkDistance pixels apart.
    /// </summary>
    public (uint rank, uint nextRank) GetRank(uint minMarkDistance)
    {
        uint scale = 1;

        // After the first step of 1, the multipliers alternate 5, 2, 5, 2, giving ranks 1, 5, 10,
        // 50, 100, 500 and so on.
        uint NextScale() =>
            scale switch
            {
                1 => 5,
                5 => 2,
                _ => 5
            };

        uint rank = 1;
        var priceDifference = High - Low;
        double pixelsPerRank;
        // Example: a span of 1000 over 200 pixels with minMarkDistance 20 tries rank 1 (0.2 px), 5
        // (1), 10 (2) and 50 (10), then stops at 100 (20 px). At that point scale is already 5, so
        // the method returns (100, 500).
        do
        {
            rank *= scale;
            scale = NextScale();

            var ranksCount = priceDifference / (long)rank;
            pixelsPerRank = Height / ranksCount;
        }
        while (pixelsPerRank < minMarkDistance);

        return (rank, rank * scale);
    }
}

public class PriceScalePanelProps : PanelProps
{
    private PriceScale priceScale;

    public PriceScalePanelProps(
        Rect rect,
        Price low,
        Price high,
        uint minPriceMarkDistance) : base(rect)
    {
        priceScale = new PriceScale(low, high, rect.Height);
        MinPriceMarkDistance = minPriceMarkDistance;
    }

    public uint MinPriceMarkDistance { get; }

    public void UpdatePriceRange(Price low, Price high)
    {
        priceScale.UpdatePriceRange(low, high);
    }

    public double Scale(Price price) => priceScale.GetY(price);
    public IEnumerable<(Price rankedPrice, bool isOfNextRank, double y)> GetMarks()
    {
        return priceScale.GetRanks(MinPriceMarkDistance);
    }
}

public class PanelProps
{
    public PanelProps(Rect rect)
    {
        Rect = rect;
    }

    public Rect Rect { get; private set; }
    public double Width => Rect.Width;
    public double Height => Rect.Height;

    public void UpdateRect(Rect rect)
    {
        Rect = rect;
    }
}

public class TimeScale : ITimeScaler
{
    private readonly uint stampsPerBar;

    public TimeScale(Timestamp start, double width, uint maxBars, uint stampsPerBar)
    {
        Start = start;
        Width = width;
        MaxBars = maxBars;
        this.stampsPerBar = stampsPerBar;
    }

    public Timestamp Start { get; private set; }
    public double Width { get; }
    public uint MaxBars { get; private set; }

    public double GetX(Timestamp timestamp)
    {
        var candleWidth = CandleWidth;

        // Places each bar at the centre of its slot: with Width 800 and MaxBars 100 each candle is
        // 8 px wide, so a timestamp three bars after Start maps to 3 * 8 + 4 = 28.
        return (timestamp - Start) / stampsPerBar * candleWidth + candleWidth / 2;
    }

    public void UpdateTimeRange(Timestamp start, uint maxBars)
    {
        Start = start;
        MaxBars = maxBars;
    }

    /// <summary>
    /// Recomputed from the current MaxBars on every read, so UpdateTimeRange changes the candle
    /// width as well as the positions.
    /// </summary>
    public double CandleWidth => Width / MaxBars;
}
