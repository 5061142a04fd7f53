/*
 * An empty interface for time scalers.
 */
namespace Workshop.Client.Components.Graph.ViewModels;

public interface ITimeScaler
{
}
