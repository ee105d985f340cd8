/*
 * Handles marker taps on the casino map. A casino marker's title is parsed back to its Id, the
 * matching Casino is set on the SearchMap, CasinoSelected is called, and then the info window is
 * shown.
 */
using System;
using System.Collections.Generic;

using Android.Gms.Maps.Model;

using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;

using GoogleMap=Android.Gms.Maps.GoogleMap;

namespace Rank.Gardevex.Application.Android.Renderers.CasinoFinder
{
	public class MarkerClickListener : Java.Lang.Object, GoogleMap.IOnMarkerClickListener
	{
		private readonly SearchMap _mapElement;
		private readonly Dictionary<int,KeyValuePair<Casino, Marker>> _markerData;

		public MarkerClickListener(SearchMap mapElement,
			Dictionary<int,KeyValuePair<Casino, Marker>> markerData)
		{
			_mapElement = mapElement;
			_markerData = markerData;
		}

		public bool OnMarkerClick(Marker marker)
		{
			// ignore clicking on UserLocation

			if (marker.Title=="UserLocation")
				return false;

			_mapElement.MarkedCasino = _markerData[int.Parse(marker.Title)].Key;
			_mapElement.CasinoSelected();

			marker.ShowInfoWindow();

			// Returning true consumes the tap, so the map's own default handling does not run; for
			// the user marker, false lets it run.
			return true;
		}
	}
}
