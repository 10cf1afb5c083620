/*
 * Turns the raw statistics text from RegeditHelper into display strings of hours, minutes and
 * seconds or clock times, and handles the daily reset. getWhenPCStartedToday compares the stored
 * start date with today and, on a new day, writes a new start time and deletes the daily usage
 * total. When parsing fails, the error is logged and the unparsed text is returned.
 */
using System;

namespace BedBuddy.Utilities
{
    /// <summary>
    /// Helper class for fetching statistics
    /// </summary>
    public static class StatisticsHelper
    {
        /// <summary>
        /// Get total PC use
        /// </summary>
        /// <returns>total PC use, format(hh:mm:ss)</returns>
        public static string getTotalPCUse()
        {
            string value = RegeditHelper.getTotalPCUse();
            try
            {
                if (value != "")
                {
                    TimeSpan newValue = TimeSpan.Parse(value);
                    // TotalHours is cast to int so a total over a day stays in hours: 1.02:30:15
                    // shows as 26:30:15.
                    value = string.Format("{0:00}:{1:00}:{2:00}", (int)newValue.TotalHours, newValue.Minutes, newValue.Seconds);
                }
            } 
            catch(Exception ex)
            {
                LogToFile.log(ex.ToString());
            }
            return value;
        }

        /// <summary>
        /// Get how much pc has been used today
        /// </summary>
        /// <returns>total PC use today, format(hh:mm:ss)</returns>
        public static string getTotalPCUseToday()
        {
            string value = RegeditHelper.getTotalPCUseToday();
            try
            {
                if (value != "")
                {
                    TimeSpan newValue = TimeSpan.Parse(value);
                    // Uses the Hours component, 0 to 23, with no day part, unlike getTotalPCUse.
                    value = string.Format("{0:00}:{1:00}:{2:00}", newValue.Hours, newValue.Minutes, newValue.Seconds);
                }
            }
            catch (Exception ex)
            {
                LogToFile.log(ex.ToString());
            }
            // A missing total shows as 00:00:00 instead of an empty string.
            if(value == "")
            {
                value = "00:00:00";
            }
            return value;
        }

        /// <summary>
        /// Get last shutdown time (today)
        /// </summary>
        /// <returns>last shutdown time (today), format(HH:mm:ss), or N/A</returns>
        public static string getLastPCShutdownTimeToday()
        {
            string value = RegeditHelper.getLastPCShutdownTimeToday();
            try
            {
                if(value != "")
                {
                    DateTime newValue = DateTime.Parse(value);
                    // A stored time from an earlier date counts as no shutdown today and becomes
                    // N/A.
                    if (newValue.Date == DateTime.Now.Date)
                    {
                        value = string.Format("{0:HH:mm:ss}", newValue);
                    }
                    else
                    {
                        value = "N/A";
                    }
                }
                else
                {
                    value = "N/A";
                }
            }
            catch (Exception ex)
            {
                LogToFile.log(ex.ToString());
            }
            return value;
        }

        /// <summary>
        /// Get when pc was started, format(HH:mm:ss)
        /// </summary>
        public static string getWhenPCStartedToday()
        {
            string value = RegeditHelper.getWhenPCStartedToday();
            // The default result is the current time, returned when there is no stored start, when
            // the stored start is from another day, or when parsing fails.
            string sValue = string.Format("{0:HH:mm:ss}", DateTime.Now);
            if(value != "")
            {
                try
                {
                    DateTime newValue = DateTime.Parse(value);
                    if (newValue.Date == DateTime.Now.Date)
                    {
                        sValue = string.Format("{0:HH:mm:ss}", newValue);
                    }
                    else
                    {
                        // New day: the current time becomes today's start and the daily total is
                        // deleted, so usage for the day is counted from zero.
                        RegeditHelper.setWhenPCStartedToday(DateTime.Now.ToString());
                        RegeditHelper.deleteTotalPcUseToday();
                    }
                }
                catch (Exception ex)
                {
                    LogToFile.log(ex.ToString());
                }
            }
            else
            {
                // No stored start yet: record now as today's start.
                RegeditHelper.setWhenPCStartedToday(DateTime.Now.ToString());
            }

            return sValue;
        }
    }
}
