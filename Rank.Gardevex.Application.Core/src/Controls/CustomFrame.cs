/*
 * Declares a Frame subclass with no members of its own, so it behaves as a plain Frame.
 */
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class CustomFrame : Frame
    {
    }
}
