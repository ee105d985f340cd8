/*
 * Checks small helpers one by one: three value converters, the mapping of phone numbers to tel:
 * links, the Google Maps directions link and the great-circle distance between positions. None of
 * them shares state with the others, except that the link test sets the thread's current culture.
 */
using System;
using System.Globalization;
using Rank.Gardevex.Application.Core.Converters;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms.Maps;
using Xunit;

namespace Rank.Gardevex.Tests.Core
{
    public class SupportTests
    {
        [Fact]
        public void ConvertersInvertCapitalizeAndFormat()
        {
            // Convert returns an object, so Assert.Equal compares a boxed false.
            Assert.Equal(false, new BoolInverter().Convert(true, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal("POKER NIGHT", new Capitalizer().Convert("Poker night", typeof(string), null, CultureInfo.InvariantCulture));
            // A null value passes through Capitalizer as null, while DateFormatter turns null into
            // an empty string.
            Assert.Null(new Capitalizer().Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
            // The format comes from the converter parameter: 7 March with "dd/MM" gives "07/03".
            Assert.Equal("07/03", new DateFormatter().Convert(new DateTime(2026, 3, 7), typeof(string), "dd/MM", CultureInfo.InvariantCulture));
            Assert.Equal(string.Empty, new DateFormatter().Convert(null, typeof(string), "dd/MM", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Spaces and "(0)" are dropped, and a leading 0, 0044 or +44 all become +44; for example
        /// "0113 244 0000" gives "tel:+441132440000".
        /// </summary>
        [Theory]
        [InlineData("0113 244 0000", "tel:+441132440000")]
        [InlineData("0044 (0)20 7946 0000", "tel:+442079460000")]
        [InlineData("+44 (0)161 555 0123", "tel:+441615550123")]
        public void PhoneNumbersBecomeInternationalTelLinks(string number, string link)
        {
            Assert.Equal(link, InternationalPhoneNumberMapper.ToInternationalNumber(number));
        }

        [Fact]
        public void GoogleMapsLinkCarriesBothEndsMapTypeAndRoute()
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            var options = new MapDirectionOptions(new Position(53.8, -1.55), new Position(51.45, -2.59))
            {
                MapType = MapType.Satellite,
                RouteOptions = RouteOptions.Walking
            };

            // Satellite becomes t=k and walking becomes dirflg=w.
            Assert.Equal("http://maps.google.com/maps?saddr=53.8,-1.55&daddr=51.45,-2.59&t=k&dirflg=w", options.BuildGoogleUri());

            // A culture that writes a decimal comma gives the same link.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // The coordinates are still written with decimal points under de-DE.
            Assert.Equal("http://maps.google.com/maps?saddr=53.8,-1.55&daddr=51.45,-2.59&t=k&dirflg=w", options.BuildGoogleUri());
        }

        [Fact]
        public void DistanceIsTheGreatCircleDistanceInTheAskedUnit()
        {
            var london = new Position(51.5074, -0.1278);
            var paris = new Position(48.8566, 2.3522);

            // The last argument compares to one decimal place. With no unit given the result is
            // 213.5, and 343.5 / 213.5 ≈ 1.609 km per unit, so the default unit is miles.
            Assert.Equal(213.5, london.Distance(paris), 1);
            Assert.Equal(343.5, london.Distance(paris, GeoExtensions.DistanceUnit.KiloMeter), 1);
            // A point's distance to itself is exactly 0.
            Assert.Equal(0, london.Distance(london));
        }
    }
}
