/*
 * Turns an hour of the day, 0 to 23, into a 12-hour label: 0 gives "12am", 9 gives "9am", 12 gives
 * "12pm" and 15 gives "3pm".
 */
namespace ZalsaTia.Helpers
{
    public static class AnalyticsHelper
    {
        public static string DateTimeHourToString(int hour)
        {
            string hourString = "";
            if (hour == 0)
            {
                hourString = "12am";
            }
            else if (hour > 12)
            {
                // Hours 13 to 23 drop by twelve, so 23 gives "11pm".
                hourString = (hour - 12).ToString() + "pm";
            }
            else if (hour == 12)
            {
                hourString = "12pm";
            }
            else
            {
                hourString = hour.ToString() + "am";
            }

            return hourString;
        }
    }
}
