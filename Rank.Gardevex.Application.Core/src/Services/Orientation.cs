/*
 * Lists device orientations, with Unknown as the zero value, so default(Orientation) is Unknown.
 */
using Rank.Gardevex.Application.Core.Models;

namespace Rank.Gardevex.Application.Core.Services
{
    public enum Orientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeRight,
        LandscapeLeft,
        FaceUp,
        FaceDown
    }
}
