/*
 * Checks how the map services turn a point into a map URL and read coordinates back out of URLs.
 * Each test builds a fresh MapServices, either from the shipped MapService.xml beside the test
 * binaries or from a temporary XML. It then compares the extracted longitude and latitude with the
 * expected values to a set number of decimal places, along with the isWGS flag that tells WGS from
 * Tokyo datum. Several extractions run under a comma-decimal culture to show that parsing does not
 * depend on the thread's culture.
 */
using System;
using System.IO;
using PoiEditor;
using Xunit;
using static MelreDex.Tests.TestUtil;

namespace MelreDex.Tests
{
    public class MapServiceTests
    {
        /// <summary>
        /// Loads a new MapServices instance from the shipped MapService.xml in the test output
        /// directory on every call, so no test sees another test's services.
        /// </summary>
        static MapServices Shipped()
        {
            MapServices services = new MapServices();
            services.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MapService.xml"));
            return services;
        }

        /// <summary>
        /// Gives a point set in WGS coordinates; the tests read both its WGS and its Tokyo values
        /// back from it.
        /// </summary>
        static IPoint2 Point()
        {
            PoiData2 data = new PoiData2();
            IPoint2 p = data.createNewData();
            p.setLocationWGS(35.658581, 139.745433);
            return p;
        }

        /// <summary>
        /// The extracted array holds longitude at index 0 and latitude at index 1, the reverse of
        /// this method's argument order; digits is the number of decimal places Assert.Equal rounds
        /// to before comparing.
        /// </summary>
        static void AssertAt(double lat, double lon, double[] r, int digits)
        {
            Assert.NotNull(r);
            Assert.Equal(lon, r[0], digits);
            Assert.Equal(lat, r[1], digits);
        }

        [Fact]
        public void TheShippedServicesReadBackTheirOwnUrls()
        {
            MapServices services = Shipped();
            // The shipped file is expected to list these two services first, in this order.
            Assert.Equal(new[] { "OpenStreetMap", "Google マップ" }, new[] { services[0].name, services[1].name });
            IPoint2 p = Point();
            for (int i = 0; i < services.Count; i++)
            {
                // Neither shipped service uses the Tokyo datum, so every URL it builds must read
                // back as WGS.
                Assert.False(services[i].isTokyo);
                bool isWGS;
                // Round trip: the URL built for the point is parsed by the same collection, which
                // must find the matching service and return the point to 5 decimal places.
                double[] r = services.ExtractFromURI(services[i].getMapUrl(p), out isWGS);
                Assert.True(isWGS);
                AssertAt(p.LatitudeWGS, p.LongitudeWGS, r, 5);
            }
        }

        [Theory]
        [InlineData("https://www.openstreetmap.org/#map=17/35.65858/139.74543")]
        [InlineData("https://www.google.co.jp/maps/@35.65858,139.74543,17z")]
        [InlineData("https://www.openstreetmap.org/search?query=x&lat=35.65858&lon=139.74543")]
        public void PageUrlsOfTheServicesGiveWGS(string url)
        {
            bool isWGS;
            double[] r = Shipped().ExtractFromURI(url, out isWGS);
            Assert.True(isWGS);
            AssertAt(35.65858, 139.74543, r, 5);
        }

        [Fact]
        public void AnUnknownHostIsReadByTheGenericPatternsAsTokyo()
        {
            bool isWGS;
            // An unknown host falls back to the generic lat/lon patterns, which report isWGS
            // false.
            double[] r = Shipped().ExtractFromURI("http://maps.example.jp/map?lat=35.65858&lon=139.74543", out isWGS);
            Assert.False(isWGS);
            AssertAt(35.65858, 139.74543, r, 5);

            r = Shipped().ExtractFromURI("http://maps.example.jp/map?pos=e139.44.43.5n35.39.30.9", out isWGS);
            // Dotted degree.minute.second form: 35 + 39/60 + 30.9/3600 = 35.658583, checked to 6
            // places.
            AssertAt(35 + 39 / 60.0 + 30.9 / 3600, 139 + 44 / 60.0 + 43.5 / 3600, r, 6);

            // Without a loaded MapService.xml only the generic patterns apply.
            InCommaCulture(() => r = new MapServices().ExtractFromURI("http://maps.example.jp/map?lat=35.65858&lon=139.74543", out isWGS));
            Assert.False(isWGS);
            AssertAt(35.65858, 139.74543, r, 5);
        }

        [Fact]
        public void CoordinatesOutsideJapanGiveNull()
        {
            bool isWGS;
            // Both URLs hold coordinates that parse, but with latitude or longitude outside the
            // accepted range the result is null instead of an array.
            Assert.Null(Shipped().ExtractFromURI("https://www.openstreetmap.org/?mlat=48.858400&mlon=2.294500&zoom=16", out isWGS));
            Assert.Null(Shipped().ExtractFromURI("https://www.google.com/maps?q=35.1,160.5", out isWGS));
        }

        [Fact]
        public void DegreeMinuteSecondAndSecondServicesInEitherDatum()
        {
            // The temporary XML is deleted right after Load, so Load must read the whole file at
            // once and keep nothing open on it.
            string xml = Path.GetTempFileName();
            File.WriteAllText(xml, @"<services>
  <s><name>DMS</name><degreetype>60</degreetype><decimals>2</decimals><surveyingsystem>TOKYO</surveyingsystem>
    <url>http://dms.example/?lat={N1}:{N2}:{N3}.{N4}&amp;lon={E1}:{E2}:{E3}.{E4}</url>
    <parse><pattern>dms\.example/\?lat=([0-9:.]+)&amp;lon=([0-9:.]+)</pattern><lat>$1</lat><lon>$2</lon></parse></s>
  <s><name>SEC</name><degreetype>3600</degreetype><decimals>1</decimals>
    <url>http://sec.example/?y={N1}.{N2}&amp;x={E1}.{E2}</url>
    <parse><pattern>sec\.example/\?y=([0-9.]+)&amp;x=([0-9.]+)</pattern><lat>$1</lat><lon>$2</lon></parse></s>
  <s><name>no degree type</name><url>http://x.example/</url></s>
</services>");
            MapServices services = new MapServices();
            services.Load(xml);
            File.Delete(xml);
            // The third entry has no degreetype and is not counted, which leaves only DMS and SEC.
            Assert.Equal(2, services.Count);

            IPoint2 p = Point();
            // Starts as true so that the later false can only come from the extraction.
            bool isWGS = true;
            string dms = services[0].getMapUrl(p);
            // DMS uses the Tokyo datum with 2 decimals on the seconds, so only degrees and minutes
            // are pinned, 35:39 and 139:44.
            Assert.Matches(@"^http://dms\.example/\?lat=35:39:\d+\.\d\d&lon=139:44:\d+\.\d\d$", dms);
            double[] r = null;
            InCommaCulture(() => r = services.ExtractFromURI(dms, out isWGS));
            Assert.False(isWGS);
            AssertAt(p.LatitudeTokyo, p.LongitudeTokyo, r, 5);

            string sec = services[1].getMapUrl(p);
            // SEC writes whole seconds with one decimal in WGS: 35.658581 × 3600 = 128370.89 and
            // 139.745433 × 3600 = 503083.56, which fixes the integer parts.
            Assert.Matches(@"^http://sec\.example/\?y=128370\.\d&x=503083\.\d$", sec);
            InCommaCulture(() => r = services.ExtractFromURI(sec, out isWGS));
            Assert.True(isWGS);
            // Seconds with one decimal carry less precision, so only 4 places are checked here.
            AssertAt(p.LatitudeWGS, p.LongitudeWGS, r, 4);
        }
    }
}
