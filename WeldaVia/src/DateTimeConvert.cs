/*
 * Formats a DateTime as text in two fixed patterns; month abbreviations and separators follow the
 * current culture, and neither pattern includes fractional seconds.
 */
using System;
using System.Web;

namespace WeldaVia
{
    public class DateTimeConvert
    {
        public static String DateTimeToMobileString(DateTime dateTime)
        {
            // "zz" appends the local UTC offset as signed two-digit hours with no minutes, so the
            // same instant formats differently on servers in different time zones.
            return dateTime.ToString("MMM dd, yyyy HH:mm:ss zz");
        }

        public static String DateTimeToISO(DateTime dateTime)
        {
            // The result has no offset or zone suffix, so the reader cannot tell whether the time
            // is local or UTC.
            return dateTime.ToString("yyyy-MM-ddTHH:mm:ss");
        }
    }
}
