/*
 * Constructs two Position objects whose values go unused, which keeps both constructors referenced
 * in the built code.
 */
using Xamarin.Geolocation;

namespace Rank.Gardevex.Application.Android
{
    public class LinkerHelp
    {

        public void Include()
        {
            var position = new Position();
            var copiedPosition = new Position(null);
        }
    }
}
