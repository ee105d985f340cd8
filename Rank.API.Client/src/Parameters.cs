/*
 * Carries the device id, app version key and Wi-Fi flag shared by the poker requests. The
 * parameterless constructor chains to the three-argument one with fixed defaults, and the derived
 * parameter classes get those defaults through it.
 */
namespace Rank.API.Client
{
    public class Parameters
    {
        #region Constant
        private const string DEFAULT_DEVICE_ID = "dvdsdfsdf";
        private const string DEFAULT_APP_VERSION_KEY = "iPhone1.0";
        private const string DEFAULT_IS_WIFI = "Yes";
        #endregion

        #region Contructors
        public Parameters()
            : this(DEFAULT_DEVICE_ID, DEFAULT_APP_VERSION_KEY, DEFAULT_IS_WIFI)
        { }

        public Parameters(string deviceIdParam, string appVersionKeyParam, string isWifiParam)
        {
            DeviceId = deviceIdParam;
            appVersionKey = appVersionKeyParam;
            isWifi = isWifiParam;
        }
        #endregion

        #region Properties
        public string DeviceId { get; set; }
        public string appVersionKey { get; set; }
        public string isWifi { get; set; }
        #endregion
    }
}
