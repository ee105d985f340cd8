/*
 * Event data that carries one GeolocationError, set once in the constructor and exposed read-only
 * through Error.
 */
using System;

namespace Rank.Gardevex.Application.Core.Models
{
    /// <summary>
    /// Position Error Event Args.
    /// </summary>
    public class PositionErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so the error stays the one the constructor was given for the object's whole
        /// life.
        /// </summary>
        private readonly GeolocationError _error;

        public PositionErrorEventArgs(GeolocationError error)
        {
            _error = error;
        }

        public GeolocationError Error
        {
            get { return _error; }
        }
    }
}
