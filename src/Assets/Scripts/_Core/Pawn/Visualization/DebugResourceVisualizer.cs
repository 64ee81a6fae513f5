/*
 * Logs every change of the watched resource with the pawn's name; the message calls the value
 * damage whatever the resource or mode.
 */
using Pawn.Stats;
using Pawn.Visualization.Primitives;
using TeppichsTools.Logging;

namespace Pawn.Visualization
{
    public class DebugResourceVisualizer : ResourceVisualizer
    {
        protected override void Visualize(ResourceName resourceName, float amount)
        {
            EditorDebug.Log($"{pawn.name} took {amount} damage.");
        }
    }
}
