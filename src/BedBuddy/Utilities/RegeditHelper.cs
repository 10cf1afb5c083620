/*
 * Reads and writes the application's settings and usage statistics as named values under one key
 * in the current user's registry hive, and registers the program to start at logon. Every setter
 * opens the key writable, writes one value and closes it, and every getter opens it read-only and
 * turns a missing value into a default, usually an empty string. checkRegisterSetup creates the
 * key on first run, and Program.Main calls it before reading any value, so the other methods can
 * expect the key to exist. StatisticsHelper and WebServiceHelper build on these methods and do the
 * parsing of dates and times.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Forms;


namespace BedBuddy.Utilities
{
    internal class RegeditHelper
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER, so every value here is kept per Windows user.
        /// </summary>
        private const string pathToKey = @"SOFTWARE\BedBuddy";
        /// <summary>
        /// Each string value under this key is a command Windows runs when the user logs on.
        /// </summary>
        private const string pathToWinStartup = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        private const string FIRST_TIME = "firstTime";
        private const string LICENCE = "licence";
        private const string TRIAL_PERIOD_DATE = "trialPeriodDate";
        private const string LAST_LICENCE_CHECK = "lastLicenceCheck";
        private const string SUNRISE = "sunrise";
        private const string SUNSET = "sunset";
        private const string BALLOON_TIP_SHOWN = "balloonTipShown";
        private const string LATITUDE = "latitude";
        private const string LONGITUDE = "longitude";

        #region StatisticsKeys

        /// <summary>
        /// Keys for time-of-use statistics; the time values are stored as text made by ToString and
        /// read back with Parse.
        /// </summary>
        private const string LAST_PC_SHUTDOWN_TIME = "lastPCShutdownTime";
        private const string WHEN_PC_STARTED_TODAY = "whenPCStartedToday";
        private const string TOTAL_PC_USE_TODAY = "totalPCUseToday";
        private const string TOTAL_PC_USE = "totalPCUse";

        /// <summary>
        /// Adds elapsed time to the running total instead of overwriting it: the current text is
        /// read, parsed, summed and written back.
        /// </summary>
        public static void setTotalPCUse(TimeSpan elapsedTime)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            string value = getTotalPCUse();
            if(value != "")
            {
                try
                {
                    // Example: stored "01:30:00" plus 00:45:00 writes "02:15:00"; once the sum
                    // passes a day TimeSpan.ToString adds a day part, as in "1.02:00:00", which
                    // TimeSpan.Parse reads back.
                    TimeSpan newValue = TimeSpan.Parse(value);
                    rk.SetValue(TOTAL_PC_USE, (newValue+elapsedTime).ToString());
                }
                catch (Exception ex)
                {
                    // If the stored text cannot be parsed, the error is logged and the stored
                    // total stays as it was, so this elapsed time is not counted.
                    LogToFile.log(ex.ToString());
                }
            }
            else
            {
                // No total yet (value missing or empty): the elapsed time becomes the first total.
                rk.SetValue(TOTAL_PC_USE, elapsedTime.ToString());
            }
            rk.Close();
        }

        /// <summary>
        /// Same accumulation as setTotalPCUse for the daily total; StatisticsHelper deletes this
        /// value when it sees a new day, so the next call starts over from elapsedTime.
        /// </summary>
        public static void setTotalPCUseToday(TimeSpan elapsedTime)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            string value = getTotalPCUseToday();
            if (value != "")
            {
                try
                {
                    TimeSpan newValue = TimeSpan.Parse(value);
                    rk.SetValue(TOTAL_PC_USE_TODAY, (newValue + elapsedTime).ToString());
                }
                catch (Exception ex)
                {
                    LogToFile.log(ex.ToString());
                }
            }
            else
            {
                rk.SetValue(TOTAL_PC_USE_TODAY, elapsedTime.ToString());
            }
            rk.Close();
        }

        /// <summary>
        /// StatisticsHelper writes DateTime.Now.ToString() here and later reads it with
        /// DateTime.Parse, which works only while both use the same culture format.
        /// </summary>
        public static void setWhenPCStartedToday(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(WHEN_PC_STARTED_TODAY, value);
            rk.Close();
        }

        public static void setLastPCShutdownTime(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(LAST_PC_SHUTDOWN_TIME, value);
            rk.Close();
        }
        #endregion

        public static void setLongitude(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(LONGITUDE, value);
            rk.Close();
        }

        public static void setLatitude(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(LATITUDE, value);
            rk.Close();
        }

        /// <summary>
        /// SetValue stores a bool as its text, "True" or "False", which getBalloonTipShown parses
        /// back with Convert.ToBoolean.
        /// </summary>
        public static void setBalloonTipShown(bool value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(BALLOON_TIP_SHOWN, value);
            rk.Close();
        }

        public static void setSunset(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(SUNSET, value);
            rk.Close();
        }

        public static void setSunrise(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(SUNRISE, value);
            rk.Close();
        }

        public static void setLicence(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(LICENCE, value);
            rk.Close();
        }

        public static void setFirstTime(bool value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(FIRST_TIME,value);
            rk.Close();
        }

        /// <summary>
        /// Program.Main passes the stored text to Crypto.Decrypt and parses the result as a date,
        /// so whatever is stored here must decrypt to a parseable date.
        /// </summary>
        public static void setTrialPeriod(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(TRIAL_PERIOD_DATE, value);
            rk.Close();
        }

        public static void setLastLicenceCheck(string value)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            rk.SetValue(LAST_LICENCE_CHECK, value);
            rk.Close();
        }

        #region Statistics
        /// <summary>
        /// Each string getter below returns the stored value as text, or an empty string when the
        /// value is absent; callers test for "" to detect that case.
        /// </summary>
        public static string getTotalPCUse()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(TOTAL_PC_USE) != null)
            {
                return rk.GetValue(TOTAL_PC_USE).ToString();
            }
            return "";
        }



        public static string getTotalPCUseToday(){
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(TOTAL_PC_USE_TODAY) != null)
            {
                return rk.GetValue(TOTAL_PC_USE_TODAY).ToString();
            }
            return "";
        }

        public static string getWhenPCStartedToday()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(WHEN_PC_STARTED_TODAY) != null)
            {
                return rk.GetValue(WHEN_PC_STARTED_TODAY).ToString();
            }
            return "";
        }

        /// <summary>
        /// Unlike the other getters, a missing value yields "N/A" rather than an empty string.
        /// </summary>
        public static string getLastPCShutdownTimeToday()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(LAST_PC_SHUTDOWN_TIME) != null)
            {
                return rk.GetValue(LAST_PC_SHUTDOWN_TIME).ToString();
            }
            return "N/A";
        }

        #endregion

        public static string getLongitude()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(LONGITUDE) != null)
            {
                return rk.GetValue(LONGITUDE).ToString();
            }
            return "";
        }

        public static string getLatitude()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(LATITUDE) != null)
            {
                return rk.GetValue(LATITUDE).ToString();
            }
            return "";
        }

        /// <summary>
        /// A missing value counts as false, so the balloon tip is shown until
        /// setBalloonTipShown(true) has been stored.
        /// </summary>
        public static bool getBalloonTipShown()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            return rk.GetValue(BALLOON_TIP_SHOWN) != null && Convert.ToBoolean(rk.GetValue(BALLOON_TIP_SHOWN).ToString());
        }

        public static string getSunset()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if(rk.GetValue(SUNSET) != null)
            {
                return rk.GetValue(SUNSET).ToString();
            }
            return "";
        }

        public static string getSunrise()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(SUNRISE) != null)
            {
                return rk.GetValue(SUNRISE).ToString();
            }
            return "";
        }

        public static string getLastLicenceCheck()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(LAST_LICENCE_CHECK) != null)
            {
                return rk.GetValue(LAST_LICENCE_CHECK).ToString();
            }
            return "";
        }

        public static string getLicence()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(LICENCE) != null)
            {
                return rk.GetValue(LICENCE).ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns true only if the value exists and reads as true; checkRegisterSetup writes true
        /// when it creates the key.
        /// </summary>
        public static bool getFirstTime()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            return rk.GetValue(FIRST_TIME) != null && Convert.ToBoolean(rk.GetValue(FIRST_TIME).ToString());
        }

        public static string getTrialPeriod()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToKey);
            if (rk.GetValue(TRIAL_PERIOD_DATE) != null)
            {
                return rk.GetValue(TRIAL_PERIOD_DATE).ToString();
            }
            return "";
        }

        /// <summary>
        /// Removes the daily total so setTotalPCUseToday starts a fresh sum; StatisticsHelper calls
        /// this when the stored start date is not today.
        /// </summary>
        public static void deleteTotalPcUseToday()
        {
            using (var rk = Registry.CurrentUser.OpenSubKey(pathToKey, true))
            {
                if (rk != null)
                    rk.DeleteValue(TOTAL_PC_USE_TODAY);
            }
        }

        //Register to regedit on first time running the program
        public static void checkRegisterSetup()
        {
            //Registering Bed Buddy to auto start with windows 
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(pathToWinStartup, true);
            // An existing Run entry is left as it is, so the path is written only once.
            if (rk.GetValue("Bed Buddy") == null)
            {
                // Quotes keep a path with spaces as one command; for example, a program in
                // C:\Program Files\BedBuddy gives "C:\Program Files\BedBuddy\BedBuddy.exe" with
                // the quotes included.
                rk.SetValue("Bed Buddy", '"' + Path.GetDirectoryName(Application.ExecutablePath) + @"\BedBuddy.exe" + '"');
            }
            rk.Close();
            RegistryKey rk2 = Registry.CurrentUser.OpenSubKey(pathToKey, true);
            // A missing application key is taken as the first run: the key is created and
            // firstTime is set to true, which Program reads right after through getFirstTime.
            if (rk2 == null)
            {
                rk2 = Registry.CurrentUser.CreateSubKey(pathToKey);
                rk2.SetValue(FIRST_TIME, true);
            }
            rk2.Close();
        }
    }
}
