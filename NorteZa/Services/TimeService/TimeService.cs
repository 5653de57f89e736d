/*
 * Decides whether a moment falls inside the liquor sales window, which Settings stores as two
 * HH:mm strings. checkCreateDate tests the stored createDayDetail timestamp against that window
 * placed on today's date. checkCurrentTime tests the device's current time of day against the same
 * window. Both treat the bounds as inclusive and return false on any parse failure instead of
 * throwing.
 */
using NorteZa.Helpers.Settings;
using System;
using System.Globalization;

namespace NorteZa.Services.TimeService
{
    public class TimeService : ITimeService
    {
        public TimeService()
        {
        }

        public bool checkCreateDate()
        {
            try
            {
                // An empty or missing timestamp counts as outside the window.
                if (!string.IsNullOrEmpty(Settings.createDayDetail))
                {
                    var currentDatetime = DateTime.ParseExact(Settings.createDayDetail, "MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture);
                    // Example: with start 10:00 and end 22:00, a stored timestamp of today at
                    // 14:30 passes. The same 14:30 on any other day fails, because both bounds
                    // carry today's date.
                    var s = $"{DateTime.Today.Date.ToString("MM/dd/yyyy")} {Settings.liquorStartTimeDetail}";
                    var e = $"{DateTime.Today.Date.ToString("MM/dd/yyyy")} {Settings.liquorEndTimeDetail}";
                    var sDateEndtime = DateTime.ParseExact(s, "MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture);
                    var eDateEndtime = DateTime.ParseExact(e, "MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture);
                    // If the end is earlier than the start, such as 22:00 to 02:00, this test is
                    // false for every timestamp.
                    if (currentDatetime >= sDateEndtime && currentDatetime <= eDateEndtime)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        public bool checkCurrentTime()
        {
            try
            {

                var sDateEndtime = DateTime.ParseExact(Settings.liquorStartTimeDetail, "HH:mm", CultureInfo.InvariantCulture).TimeOfDay;
                var eDateEndtime = DateTime.ParseExact(Settings.liquorEndTimeDetail, "HH:mm", CultureInfo.InvariantCulture).TimeOfDay;
                // Seconds count: with an end of 22:00, a current time of 22:00:30 is past the
                // bound and returns false.
                var currentDatetime = DateTime.Now.TimeOfDay;
                if (currentDatetime >= sDateEndtime && currentDatetime <= eDateEndtime)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

        }
    }
}
