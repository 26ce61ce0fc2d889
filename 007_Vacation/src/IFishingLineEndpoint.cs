/*
 * Declares one read-only Vector2 Offset for fishing line endpoints.
 */
namespace Vacation
{
    public interface IFishingLineEndpoint
    {
        Microsoft.Xna.Framework.Vector2 Offset { get; }
    }
}
