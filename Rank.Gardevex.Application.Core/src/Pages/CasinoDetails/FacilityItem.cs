/*
 * Turns a casino's facility or game entry into a row item: the entry's type selects an icon from a
 * fixed table, and its label and description are copied across.
 */
using System.Collections.Generic;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.Pages.CasinoDetails
{
	/// <summary>
	/// A facility or game of the casino as FacilityItemCell shows it: its icon, label and
	/// description.
	/// </summary>
	public class FacilityItem
	{
		/// <summary>
		/// Maps each listed facility type to one font icon; FromFacility looks the type up with the
		/// indexer, so a type missing here throws KeyNotFoundException rather than giving a blank
		/// icon.
		/// </summary>
		private static readonly Dictionary<FacilityTypes, string> FacilityIcons = new Dictionary<FacilityTypes, string>
		{
			{ FacilityTypes.Atms, FontIcon.Wallet },
			{ FacilityTypes.Bars, FontIcon.BarFacility },
			{ FacilityTypes.DisabledFacilities, FontIcon.Disabled },
			{ FacilityTypes.LiveSports, FontIcon.LiveSportFacility },
			{ FacilityTypes.Longue, FontIcon.Longue },
			{ FacilityTypes.Parking, FontIcon.ParkingFacility },
			{ FacilityTypes.Playpoints, FontIcon.PlayPoints },
			{ FacilityTypes.Restaurants, FontIcon.RestaurantFacility },
			{ FacilityTypes.SmokingArea, FontIcon.Smoking },
			{ FacilityTypes.Wifi, FontIcon.WifiFacility },
			{ FacilityTypes.Conference, FontIcon.ConferenceFacility },
			{ FacilityTypes.StageArea, FontIcon.StageFacility },
			{ FacilityTypes.SportsBetting, FontIcon.SportFacility }
		};

		/// <summary>
		/// The same rule holds for games: only these five types can be turned into items.
		/// </summary>
		private static readonly Dictionary<GameTypes, string> GameIcons = new Dictionary<GameTypes, string>
		{
			{ GameTypes.Blackjack, FontIcon.BlackjackGame },
			{ GameTypes.OtherGame, FontIcon.Other },
			{ GameTypes.Slots, FontIcon.SlotsGame },
			{ GameTypes.Roulette, FontIcon.RouletteGame },
			{ GameTypes.PokerRoom, FontIcon.PokerGame }
		};

		public string Icon { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// The type comes from a dictionary key in CasinoDetails.Facilities; FacilityTypes.Wifi
		/// gives Icon FontIcon.WifiFacility, with the facility's Label as Title and its Description
		/// unchanged.
		/// </summary>
		public static FacilityItem FromFacility(FacilityTypes type, Facility facility)
		{
			return new FacilityItem { Icon = FacilityIcons[type], Title = facility.Label, Description = facility.Description };
		}

		public static FacilityItem FromGame(GameTypes type, Game game)
		{
			return new FacilityItem { Icon = GameIcons[type], Title = game.Label, Description = game.Description };
		}
	}
}
