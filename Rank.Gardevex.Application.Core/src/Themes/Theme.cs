/*
 * Resolves the current theme once, from the app's dependency container, and lets views apply style
 * classes from it.
 */
namespace Rank.Gardevex.Application.Core.Themes
{
    using System.Linq;

    using Unity;

    using Xamarin.Forms;

    public static class Theme
    {
        /// <summary>
        /// This runs on first use of Theme, so GardevexApplication.Current and its container must
        /// already be set up. Otherwise the type initializer fails.
        /// </summary>
        static Theme()
        {
            Current = GardevexApplication.Current.Container.Resolve<ITheme>();
        }

        public static ITheme Current { get; private set; }

        /// <summary>
        /// Matches each requested class against the styles of every provider, in class order and
        /// then provider order, and applies all matches to one builder before building. For
        /// example, "left, fullRow" splits into left and fullRow. Unknown classes match nothing,
        /// and a class that appears twice is applied twice.
        /// </summary>
        public static void ApplyStyle(this View view, string classId)
        {
            var styles =
                from@class in classId.Split(new[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim())
                from styleProvider in Current.StyleProviders
                from s in styleProvider.Styles
                where s.ClassId == @class
                select s;

            var builder = new StyleBuilder();
            foreach (var style in styles)
            {
                builder.Apply(style);
            }
            builder.Build(view);
        }
    }
}
