/*
 * Enumerates the four swipe directions: up, left, right and down.
 */
namespace Rank.Gardevex.Application.Core.Controls
{
    public enum SwipeDirection
    {
        Up,
        Left,
        Right,
        Down
    }
}
