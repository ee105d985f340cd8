/*
 * Exposes each icon as a one-character string built from a char literal. Apart from Circle, the
 * characters are consecutive Private Use Area code points from U+E600 to U+E626, so the glyph a
 * label shows depends entirely on the font applied to that text. Every getter creates a new string
 * on each call rather than returning a stored one. TestString joins most of the icons into one
 * string so they can be shown together.
 */
namespace Rank.Gardevex.Application.Core.Themes
{
    public static class FontIcon
    {
        /// <summary>
        /// Builds a 38-character string in the fixed order listed; PlayPoints is concatenated
        /// twice, and Circle, Plus and Pin are not included at all.
        /// </summary>
        public static string TestString
        {
            get
            {
                return Other + Smoking + Disabled + Longue + Watermark + PokerGame + RouletteGame + BlackjackGame +
                       SlotsGame + WifiFacility + PlayPoints + Favourite + EmptyFavourite + Share + Wallet +
                       CloseOverlay + Directions + Info + ListView + Search + Twitter + BarFacility +
                       RestaurantFacility + ParkingFacility + Menu +
                       LeftArrow + Close + Tick + Minus + PlayPoints + LiveSportFacility + SportFacility +
                       StageFacility + Padlock + MapView + Misc + SadFace + ConferenceFacility;
            }
        }

		/// <summary>
		/// Unlike the other members, Circle is a standard Unicode geometric character, not a
		/// Private Use Area code point.
		/// </summary>
		public static string Circle { get { return '○'.ToString(); } }
        /// <summary>
        /// The sequence starts here, and each following property adds one to the code point in
        /// declaration order.
        /// </summary>
        public static string Other { get { return '\ue600'.ToString(); } }
        public static string Smoking { get { return '\ue601'.ToString(); } }
        public static string Disabled { get { return '\ue602'.ToString(); } }
        public static string Longue { get { return '\ue603'.ToString(); } }
        public static string Watermark { get { return '\ue604'.ToString(); } }
        public static string PokerGame { get { return '\ue605'.ToString(); } }
        public static string RouletteGame { get { return '\ue606'.ToString(); } }
        public static string BlackjackGame { get { return '\ue607'.ToString(); } }
        public static string SlotsGame { get { return '\ue608'.ToString(); } }
        public static string WifiFacility { get { return '\ue609'.ToString(); } }
        public static string PlayPoints { get { return '\ue60a'.ToString(); } }
        public static string Favourite { get { return '\ue60b'.ToString(); } }
        public static string EmptyFavourite { get { return '\ue60c'.ToString(); } }
        public static string Share { get { return '\ue60d'.ToString(); } }
        public static string Wallet { get { return '\ue60e'.ToString(); } }
        public static string CloseOverlay { get { return '\ue60f'.ToString(); } }
        public static string Directions { get { return '\ue610'.ToString(); } }
        public static string Info { get { return '\ue611'.ToString(); } }
        public static string ListView { get { return '\ue612'.ToString(); } }
        public static string Search { get { return '\ue613'.ToString(); } }
        public static string Twitter { get { return '\ue614'.ToString(); } }
        public static string BarFacility { get { return '\ue615'.ToString(); } }
        public static string RestaurantFacility { get { return '\ue616'.ToString(); } }
        public static string ParkingFacility { get { return '\ue617'.ToString(); } }
        public static string Menu { get { return '\ue618'.ToString(); } }
        public static string LeftArrow { get { return '\ue619'.ToString(); } }
        /// <summary>
        /// Hex digits in C# char escapes are case-insensitive, so the uppercase A to F from here on
        /// continue the same sequence as the lowercase digits above.
        /// </summary>
        public static string Close { get { return '\ue61A'.ToString(); } }
        public static string Tick { get { return '\ue61B'.ToString(); } }
        public static string Minus { get { return '\ue61C'.ToString(); } }
        /// <summary>
        /// Plus and Pin are the only Private Use Area icons that TestString does not append.
        /// </summary>
        public static string Plus { get { return '\ue61D'.ToString(); } }
        public static string LiveSportFacility { get { return '\ue61E'.ToString(); } }
        public static string SportFacility { get { return '\ue61F'.ToString(); } }
        public static string StageFacility { get { return '\ue620'.ToString(); } }
        public static string Padlock { get { return '\ue621'.ToString(); } }
        public static string MapView { get { return '\ue622'.ToString(); } }
        public static string Misc { get { return '\ue623'.ToString(); } }
        public static string SadFace { get { return '\ue624'.ToString(); } }
        public static string ConferenceFacility { get { return '\ue625'.ToString(); } }
        /// <summary>
        /// Pin, at U+E626, is the highest code point in the set.
        /// </summary>
        public static string Pin { get { return '\ue626'.ToString(); } }
    }
}
