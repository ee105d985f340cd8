// The ids of the app's resources in Resources/, as the Android build generates them.
[assembly: global::Android.Runtime.ResourceDesignerAttribute("Rank.Gardevex.Application.Android.Resource", IsApplication = true)]

namespace Rank.Gardevex.Application.Android
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int casino_finder_location_badge_empty = 0x7f020000;
            public const int CasinoMapInfoBoxBackground = 0x7f020001;
            public const int CasinoMapPin = 0x7f020002;
            public const int control_background = 0x7f020003;
            public const int Icon = 0x7f020004;
            public const int UserLocationMapPin = 0x7f020005;
        }

        public partial class Style
        {
            public const int Theme_Splash = 0x7f030000;
        }
    }
}
