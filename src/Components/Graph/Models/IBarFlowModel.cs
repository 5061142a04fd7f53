/*
 * An empty interface for bar flow models.
 */
namespace Workshop.Client.Components.Graph.Models;

public interface IBarFlowModel
{
}
