/*
 * Geocodes two addresses with MapPoint and returns their coordinates, postal codes and route
 * distance as one string. Each request trims both addresses, takes a shared lock and opens one
 * MapPoint instance, which is disposed before the lock is released. Postal codes come from the
 * lookup unless an address ends in five digits.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Services;
using Interop.MapPoint;

namespace WebApplication1
{
    /// <summary>
    /// Summary description for WebService1
    /// </summary>
    [WebService(Namespace = "http://geocode.wellatia.example:1111/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class WebService1 : System.Web.Services.WebService
    {
        // Disposal kills every MapPoint process, so requests use MapPoint one at a time.
        private static readonly object MapPointLock = new object();

        [WebMethod]
        public string Geocode(string FromAddress, string ToAddress)
        {
            FromAddress = FromAddress.Trim();
            ToAddress = ToAddress.Trim();

            // The lock encloses the using block, so Dispose and its process kill finish before the
            // next request can start MapPoint.
            lock (MapPointLock)
            using (var MP = new MapPoint())
            {

                string FromPostalCode = "", ToPostalCode = "";

                Location fromLoc, toLoc;

                // Only this exact trimmed string skips the address lookup and uses fixed
                // coordinates; any spacing difference takes the lookup path, and its postal code
                // comes only from the trailing-digit check below.
                if (FromAddress == "10000 BESSE COLEMAN DR CHICAGO,IL 60666")
                {
                    fromLoc = MP.GetLocFromLatLon(42.1142, -88.1819);
                }
                else
                {
                    fromLoc = MP.GetLocation(FromAddress);
                    // A failed postal-code read leaves the code empty instead of failing the
                    // request.
                    try
                    {
                        FromPostalCode = fromLoc.StreetAddress.PostalCode;
                    }
                    catch
                    {
                    }
                }

                if (ToAddress == "10000 BESSE COLEMAN DR CHICAGO,IL 60666")
                {
                    toLoc = MP.GetLocFromLatLon(42.1142, -88.1819);
                }
                else
                {
                    toLoc = MP.GetLocation(ToAddress);
                    try
                    {
                        ToPostalCode = toLoc.StreetAddress.PostalCode;
                    }
                    catch
                    {
                    }
                }


                string FromZip, ToZip;

                // The last five characters override any looked-up code when they are all digits.
                // For example, "...IL 60666" gives "60666".
                FromZip = FromAddress.Substring(Math.Max(0, FromAddress.Length - 5));
                ToZip = ToAddress.Substring(Math.Max(0, ToAddress.Length - 5));
                int zipNumber;
                // NumberStyles.None rejects signs and spaces, so "L 606" fails; zipNumber is never
                // read afterwards.
                bool FromZipIsInt = Int32.TryParse(FromZip, System.Globalization.NumberStyles.None, null, out zipNumber);
                bool ToZipIsInt = Int32.TryParse(ToZip, System.Globalization.NumberStyles.None, null, out zipNumber);

                if (FromZipIsInt == true )
                {
                    FromPostalCode = FromZip;
                }
                if ( ToZipIsInt == true)
                {
                    ToPostalCode = ToZip;
                }

                // Both locations are added as waypoints to the active route of this fresh instance
                // before the route is calculated.
                double miles = MP.GetDistance(fromLoc, toLoc);

                // The reply reads "From: lat, lon, FromZip:code; To: lat, lon, ToZip:code;
                // Distance: value".
                return string.Format(
                    "From: " + fromLoc.Latitude + ", " + fromLoc.Longitude + ", FromZip:" + FromPostalCode +
                    "; To: " + toLoc.Latitude + ", " + toLoc.Longitude + ", ToZip:" + ToPostalCode + "; Distance: " + miles
                    );
            }
        }


    }
}
