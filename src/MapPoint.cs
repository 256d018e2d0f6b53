using System;
using System.Diagnostics;
using Interop.MapPoint;
using Microsoft.VisualBasic; // for CreateObject()

namespace WebApplication1
{
    public class MapPoint : IDisposable
    {
        private Application _app;
        private Map _map;
        private Route _route;
        private Process[] MPProcess = null;

        public MapPoint()
        {
            _app = (Application)Interaction.CreateObject("MapPoint.Application", "");
            // Every process named MapPoint that is running right after creation is captured here,
            // and killMP later kills all of them, including any that were already running.
            MPProcess = Process.GetProcessesByName("MapPoint");
            _app.UserControl = true;
            _app.Visible = true;
            _map = _app.ActiveMap;
            _route = _map.ActiveRoute;
        }

        // You need to call this when you are done with MapPoint... it kills the
        // MapPoint processes.
        public void Dispose()
        {
            try
            {
                if (_app != null)
                {
                    killMP();
                }
            }
            catch
            {

            }
        }

        public string ParseStreet(string[] words, string cityName)
        {
            string[] citySubset = cityName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int cityWordCount = citySubset.Length;
            // The street is every word before index words.Length minus the number of city words,
            // with a trailing space. For example, 5 words and the city "SAN JOSE" keeps words 0 to
            // 2.
            int last = (words.Length - cityWordCount);
            string street = "";

            for (int i = 0; i < last; i++)
                street = street + words[i] + " ";

            return street;
        }

        public string ParseCity(string[] words, string region)
        {

            // Each pass puts one comma, after word i. For example, with A B C, pass 0 gives
            // " A, B C" and pass 1 gives " A B, C". The two pieces are tried as street and city.
            for (int i = 0; i < words.Length; i++)
            {
                string city = "";
                int wordIndex = words.Length - 1;

                while (wordIndex >= 0)
                {
                    if (i == wordIndex)
                        city = "," + city;

                    city = " " + words[wordIndex] + city;

                    wordIndex--;
                }

                string[] subset = city.Split(',');

                FindResults findResults = _map.FindAddressResults(subset[0], subset[1], "", region, "", "");

                // The quality is compared by its enum name as text.
                if (findResults.ResultsQuality.ToString() != "geoNoGoodResult")
                    return subset[1];
            }

            // If no pass matches, the last two words are returned, so words needs at least two
            // entries.
            return words[words.Length - 2] + " " + words[words.Length - 1];
        }

        // The address reads "STREET CITY,REGION ZIP"; the ZIP may be missing.
        public Location GetLocation(string address)
        {
            string[] parts = address.Split(',');
            string[] words = parts[0].Split(' ');
            string region = parts[1].Trim().Split(' ')[0];
            string city = ParseCity(words, region);
            string street = ParseStreet(words, city);

            FindResults findResults = _map.FindAddressResults(street, city, "", region, "", "");
            object index = 1;
            return (Location)findResults.get_Item(ref index);
        }

        public double GetDistance(Location from, Location to)
        {
            _route.Waypoints.Add(from, "From");
            _route.Waypoints.Add(to, "To");
            _route.Calculate();
            return _route.Distance;
        }

        public Location GetLocFromLatLon(double lat, double lon)
        {
            Location _loc = _map.GetLocation(lat, lon, 0d);
            return _loc;
        }

        public void killMP()
        {
            // Waits two seconds before killing the captured processes that are still running.
            System.Threading.Thread.Sleep(2000);
            for (int i = 0; i < MPProcess.Length; i++)
            {
                if (!MPProcess[i].HasExited)
                    MPProcess[i].Kill();
            }
        }



    }
}
