using Workshop.Domain;

namespace Workshop.Client.Services
{
    public interface IBarsModel
    {
        uint StampsPerBar { get; }
        Bar? LastBar { get; }
        /// <summary>
        /// The bars from start on, at most maxBars; the flag is true for a bar that opens a bar of
        /// the parent model.
        /// </summary>
        IEnumerable<(Bar bar, bool startsParentBar)> GetBars(Timestamp start, uint maxBars);
        (Price low, Price high) GetRange(uint padding, Timestamp start, uint maxBars);
    }
}
