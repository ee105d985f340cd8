/*
 * Adds the site id to the shared request parameters, and for entry lookups the tournament id as
 * well. Neither constructor names a base constructor, so the parameterless Parameters constructor
 * runs first and fills the default device fields.
 */
namespace Rank.API.Client
{
    public class TournamentsParameters : Parameters
    {
        #region Contructors
        public TournamentsParameters(string siteIdParam)
        {
            siteId = siteIdParam;
        }
        #endregion
        #region Properties
        public string siteId { get; set; }
        #endregion
    }

    public class TournamentEntryParameters : Parameters
    {
        #region Contructors
        public TournamentEntryParameters(string siteIdParam, string tournamentIdParam)
        {
            siteId = siteIdParam;
            tournamentId = tournamentIdParam;
        }
        #endregion

        #region Properties
        public string siteId { get; set; }
        public string tournamentId { get; set; }
        #endregion
    }
}
