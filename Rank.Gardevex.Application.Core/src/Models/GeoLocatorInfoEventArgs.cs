/*
 * Event arguments that carry one GeoLocatorInfo position, set at construction and read through
 * Position.
 */
using System;

namespace Rank.Gardevex.Application.Core.Models
{
	public class GeoLocatorInfoEventArgs : EventArgs
	{
		private readonly GeoLocatorInfo _position;

		public GeoLocatorInfoEventArgs(GeoLocatorInfo position)
		{
			_position = position;
		}

		public GeoLocatorInfo Position
		{
			get
			{
				return _position;
			}
		}
	}
}
