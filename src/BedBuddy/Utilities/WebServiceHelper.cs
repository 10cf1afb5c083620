/*
 * Talks to web services over HTTP: checks for a newer application version, finds the user's
 * location from the public IP address and fetches that location's sunrise and sunset times.
 * Network calls are timed and logged, and each method catches its own exceptions. Location and sun
 * times are cached in the registry through RegeditHelper, and those cached values stand in when a
 * request fails. GetSunInfo drives the chain: IP address, then coordinates, then sun times.
 */
using BedBuddy.Model;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;

namespace BedBuddy.Utilities
{
    /// <summary>
    /// This is a helper class for sending requests and getting responses from web services
    /// </summary>
    public static class WebServiceHelper
    {
        
        /// <summary>
        /// Returns true only when the connection test passes, the feed downloads, and the version
        /// element under its root is higher than the running ProductVersion; any exception is
        /// logged and yields false.
        /// </summary>
        public static bool isUpdateAvailable(string url)
        {
            try
            {

                //test connection on webservice before checking for update
                if (!HasInternetConnection())
                    return false;

                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    StreamReader streamReader = new StreamReader(response.GetResponseStream());
                    string responseString = streamReader.ReadToEnd();

                    //get version from xml feed
                    XDocument xmlDoc = XDocument.Parse(responseString);
                    // Version compares part by part as numbers, so 1.2.10 counts as newer than
                    // 1.2.9; a malformed string throws and ends in false.
                    Version webVersion = new Version(xmlDoc.Root.Element("version").Value);

                    //get application version and return
                    Version appVersion = new Version(Application.ProductVersion);
                    return webVersion > appVersion;
                }
            }
            catch (Exception ex)
            {
                LogToFile.log(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Get Position information from where te user is at the moment
        /// </summary>
        private static Position getPositionInformation()
        {
            // Starts empty so the catch block can fill in coordinates when any step fails.
            Position position = new Position();
            try
            {
                // Looks up coordinates for the address from GetComputer_InternetIP; Trim strips
                // whitespace around the address text.
                HttpWebRequest request = WebRequest.Create(string.Format("http://www.telize.com/geoip/{0}", GetComputer_InternetIP().Trim())) as HttpWebRequest;
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    stopwatch.Stop();
                    LogToFile.log("Timetaken to get lat and lon: ", stopwatch.Elapsed);

                    StreamReader streamReader = new StreamReader(response.GetResponseStream());
                    string responseString = streamReader.ReadToEnd();
                    
                    position = JsonConvert.DeserializeObject<Position>(responseString);
                    // Successful coordinates are cached so later failures can fall back to them.
                    RegeditHelper.setLatitude(position.latitude);
                    RegeditHelper.setLongitude(position.longitude);
                }
            } 
            catch(Exception ex)
            {
                LogToFile.log(ex.ToString());
                //Oslo latitude longitude
                //59.911258, 10.752092
                if (RegeditHelper.getLatitude() == "" || RegeditHelper.getLongitude() == "")
                {
                    // Fixed coordinates are used only when nothing has been cached yet; otherwise
                    // the last cached pair is returned.
                    position.latitude = "59.911258";
                    position.longitude = "10.752092";
                }
                else
                {
                    position.latitude = RegeditHelper.getLatitude();
                    position.longitude = RegeditHelper.getLongitude();
                }
            }
            return position;
        }

        /// <summary>
        /// Get computer ip-address
        /// </summary>
        private static string GetComputer_InternetIP()
        {
            try
            {
                WebRequest request = WebRequest.Create("http://checkip.dyndns.org");
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                using (WebResponse response = request.GetResponse())
                {
                    stopwatch.Stop();
                    LogToFile.log("Timetaken to get computer IP-address: " , stopwatch.Elapsed);
                    StreamReader streamReader = new StreamReader(response.GetResponseStream());
                    string source = streamReader.ReadToEnd();
                    // Strips the surrounding HTML so only the address text remains; any other text
                    // in the page stays in the result.
                    return source.Replace("<html><head><title>Current IP Check</title></head><body>Current IP Address: ", string.Empty).Replace("</body></html>", string.Empty);
                }
            } 
            catch(Exception ex)
            {
                LogToFile.log(ex.ToString());
                // An empty string on failure; getPositionInformation still builds its request from
                // it.
                return "";
            }
            
        }

        /// <summary>
        /// Retrieves all new sun information from webservice and store new information in regedit
        /// </summary>
        public static SunInformation GetSunInfo(bool internetConn)
        {
            // When internetConn is false, no request is made and the result comes only from the
            // registry.
            SunInformation info = new SunInformation();
            if(internetConn)
            {
                Position p = getPositionInformation();
                try
                {
                    DateTime now = DateTime.Now;
                    // Path segments in order: latitude, longitude, day, month, the base UTC offset
                    // in hours and a daylight-saving flag. The offset uses invariant culture so a
                    // half-hour zone gives 5.5, not 5,5; for example, UTC+1 in summer ends the
                    // path with /1/1.
                    HttpWebRequest request = WebRequest.Create(string.Format("http://www.earthtools.org/sun/{0}/{1}/{2}/{3}/{4}/{5}", p.latitude, p.longitude, now.Day, now.Month, TimeZoneInfo.Local.BaseUtcOffset.TotalHours.ToString(CultureInfo.InvariantCulture), TimeZoneInfo.Local.IsDaylightSavingTime(now) ? 1 : 0)) as HttpWebRequest;
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                    {
                        stopwatch.Stop();
                        LogToFile.log("Timetaken to get Sunrise/Sunset: ", stopwatch.Elapsed);
                        StreamReader streamReader = new StreamReader(response.GetResponseStream());
                        string responseString = streamReader.ReadToEnd();

                        //get sunrise and sunset from xml feed
                        XDocument xmlDoc = XDocument.Parse(responseString);
                        // Expects the sunrise under a morning element and the sunset under an
                        // evening element of the root; a missing element throws and is caught
                        // below.
                        string sunrise = xmlDoc.Root.Element("morning").Element("sunrise").Value;
                        string sunset = xmlDoc.Root.Element("evening").Element("sunset").Value;

                        // Cached before being returned so an offline start can show the last known
                        // times.
                        RegeditHelper.setSunrise(sunrise);
                        RegeditHelper.setSunset(sunset);

                        info.sunrise = sunrise;
                        info.sunset = sunset;
                    }
                } 
                catch(Exception ex)
                {
                    LogToFile.log(ex.ToString());
                }
                
            } 
            // A null sunrise means there is no online result: internetConn was false or the
            // request failed. Cached values are used, and if either is missing both fields show a
            // fixed message.
            if(info.sunrise == null)
            {
                info.sunrise = RegeditHelper.getSunrise();
                info.sunset = RegeditHelper.getSunset();
                if(info.sunrise == "" || info.sunset == "")
                {
                    info.sunrise = "No internet connection";
                    info.sunset = "No internet connection";
                }
            }
            

            return info;
        }

        /// <summary>
        /// Redirects to PayPal site
        /// </summary>
        public static void SubscribePayPal()
        {            
            // Opens the payment page URL with Process.Start, which hands it to the default
            // browser.
            var sUrl = string.Format("https://www.paypal.com/cgi-bin/webscr?cmd={0}&hosted_button_id={1}",
                "_s-xclick", "YOUR_HOSTED_BUTTON_ID");
            Process.Start(sUrl);
        }

        public static void GoToWebsite(string url)
        {
            Process.Start(url);
        }

        /// <summary>
        /// Test the webconnection 
        /// </summary>
        /// <returns>true if internet is connected</returns>
        public static bool HasInternetConnection()
        {
            // Opening the test page's stream is enough to count as connected; the content is not
            // read. Any exception, such as a timeout or a name lookup failure, returns false.
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                using (var webClient = new WebClient())
                {
                    using (var stream = webClient.OpenRead("http://www.google.com"))
                    {
                        stopwatch.Stop();
                        LogToFile.log("Timetaken to check if internetConnection: ", stopwatch.Elapsed);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogToFile.log(ex.ToString());
                return false;
            }
        }
        
    }
}
