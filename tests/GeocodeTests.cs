/*
 * Checks that WebService1.Geocode turns two one-line addresses into a string with each point's
 * coordinates and ZIP and the distance between them, and checks how MapPoint.ParseStreet cuts the
 * street from the city words.
 */
using System.Text.RegularExpressions;
using WebApplication1;
using Xunit;

public class GeocodeTests
{
    private static string Geocode(string from, string to) => new WebService1().Geocode(from, to);

    [Fact]
    public void LooksUpBothAddressesAndMeasuresTheDistance()
    {
        string answer = Geocode("233 S WACKER DR CHICAGO,IL 60606", "1600 AMPHITHEATRE PKWY MOUNTAIN VIEW,CA");

        Assert.StartsWith("From: 41.8789, -87.6359, FromZip:60606; To: 37.422, -122.0841, ToZip:94043; Distance: ", answer);
        // The distance is read from the text after "Distance: " to the end of the answer.
        double miles = double.Parse(Regex.Match(answer, "Distance: (.*)$").Groups[1].Value);
        Assert.InRange(miles, 1840, 1850);
    }

    [Fact]
    public void FixedAddressIsNotLookedUp()
    {
        string answer = Geocode("10000 BESSE COLEMAN DR CHICAGO,IL 60666", "350 5TH AVE NEW YORK,NY 10118");

        Assert.StartsWith("From: 42.1142, -88.1819, FromZip:60666; To: 40.7484, -73.9857, ToZip:10118;", answer);
    }

    [Fact]
    public void TypedZipOverridesTheLookedUpOne()
    {
        Assert.Contains("FromZip:60699;", Geocode("233 S WACKER DR CHICAGO,IL 60699", "400 BROAD ST SEATTLE,WA"));
        // A typed five-digit ZIP wins over the looked-up one, but the ZIP+4 form 60606-1234 is not
        // reported, so the found 60606 is.
        Assert.Contains("FromZip:60606;", Geocode("233 S WACKER DR CHICAGO,IL 60606-1234", "400 BROAD ST SEATTLE,WA"));
    }

    [Fact]
    public void StreetLeavesOutTheCityWords()
    {
        string[] words = "350 5TH AVE NEW YORK".Split(' ');
        // MapPoint is disposable, so the using block releases it after the call.
        using (var mp = new MapPoint())
        {
            // The expected street keeps the space after AVE, so the city words are cut off without
            // trimming what is left.
            Assert.Equal("350 5TH AVE ", mp.ParseStreet(words, "NEW YORK"));
        }
    }

    [Fact]
    public void SpacesAroundAddressesAreTrimmed()
    {
        // Spaces around either address must not change the answer at all.
        Assert.Equal(Geocode("10000 BESSE COLEMAN DR CHICAGO,IL 60666", "400 BROAD ST SEATTLE,WA"),
            Geocode("  10000 BESSE COLEMAN DR CHICAGO,IL 60666 ", " 400 BROAD ST SEATTLE,WA  "));
    }
}
