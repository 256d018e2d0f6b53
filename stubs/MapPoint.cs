// Stand-in for MapPoint's automation objects (Interop.MapPoint), the members that WebApplication1 calls:
// MapPoint is a Windows desktop program that can't be had here. Addresses are found in addresses.txt,
// embedded in this DLL; routes are straight lines between their waypoints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Interop.MapPoint
{
    public enum GeoFindResultsQuality { geoGoodResult, geoNoGoodResult }

    [ProgId("MapPoint.Application")]
    public class Application
    {
        /// <summary>
        /// Setting Visible or UserControl shows nothing here, unlike MapPoint, where they show its
        /// window to the user.
        /// </summary>
        public bool UserControl { get; set; }
        public bool Visible { get; set; }
        public Map ActiveMap { get; } = new Map();
    }

    public class StreetAddress
    {
        public string PostalCode { get; set; }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public StreetAddress StreetAddress { get; set; }
    }

    public class FindResults
    {
        private readonly List<Location> _items;

        public FindResults(List<Location> items)
        {
            _items = items;
        }

        public GeoFindResultsQuality ResultsQuality =>
            _items.Count > 0 ? GeoFindResultsQuality.geoGoodResult : GeoFindResultsQuality.geoNoGoodResult;

        public object get_Item(ref object Index) => _items[Convert.ToInt32(Index) - 1];
    }

    public class Map
    {
        public Route ActiveRoute { get; } = new Route();

        /// <summary>
        /// Only the street, city and region take part in the match here, and the postal code, other
        /// city and country arguments are ignored, whereas MapPoint uses them when it looks an
        /// address up.
        /// </summary>
        public FindResults FindAddressResults(string Street, string City, string OtherCity, string Region, string PostalCode, string Country)
        {
            var found = new List<Location>();
            using (var reader = new StreamReader(typeof(Map).Assembly.GetManifestResourceStream("addresses.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] f = line.Split(',').Select(s => s.Trim()).ToArray();
                    if (f.Length == 6 && Same(f[0], Street) && Same(f[1], City) && Same(f[2], Region))
                        found.Add(new Location
                        {
                            Latitude = double.Parse(f[4], CultureInfo.InvariantCulture),
                            Longitude = double.Parse(f[5], CultureInfo.InvariantCulture),
                            StreetAddress = new StreetAddress { PostalCode = f[3] }
                        });
                }
            }
            return new FindResults(found);
        }

        private static bool Same(string listed, string asked) =>
            string.Equals(listed, (asked ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

        public Location GetLocation(double Latitude, double Longitude, double Altitude) =>
            new Location { Latitude = Latitude, Longitude = Longitude };
    }

    public class Waypoints
    {
        internal readonly List<Location> Anchors = new List<Location>();

        /// <summary>
        /// The name is ignored here, while MapPoint uses it to label the waypoint on the route.
        /// </summary>
        public void Add(object Anchor, string Name) => Anchors.Add((Location)Anchor);
    }

    public class Route
    {
        public Waypoints Waypoints { get; } = new Waypoints();
        public double Distance { get; private set; }

        // Sums the great-circle distances in miles between consecutive waypoints.
        public void Calculate()
        {
            var a = Waypoints.Anchors;
            Distance = 0;
            for (int i = 1; i < a.Count; i++)
            {
                double lat1 = Rad(a[i - 1].Latitude), lat2 = Rad(a[i].Latitude);
                double h = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2) +
                    Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(Rad(a[i].Longitude - a[i - 1].Longitude) / 2), 2);
                Distance += 2 * 3958.8 * Math.Asin(Math.Sqrt(h));
            }
        }

        private static double Rad(double degrees) => degrees * Math.PI / 180;
    }
}
