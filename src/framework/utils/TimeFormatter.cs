/*
 * Formats second counts as zero-padded clock strings and converts between DateTime and a count of
 * milliseconds measured from the Unix epoch taken in local time.
 */
using System;
using System.Timers;
 
namespace framework.utils
{
    public class TimeFormatter
    {
        /// <summary>
        /// Gives hours and minutes, so 3725 seconds yields "01:02" and any leftover seconds are
        /// dropped.
        /// </summary>
        public static string hhmm(int second)
        {
            string min = string.Format("{0:00}", UnityEngine.Mathf.FloorToInt(second / 3600f));
            string ss = string.Format("{0:00}", UnityEngine.Mathf.FloorToInt((second % 3600) / (float)60));
            return min + ":" + ss;
        }

        /// <summary>
        /// Minutes are not capped at 60, so 3725 seconds gives "62:05".
        /// </summary>
        public static string mmss(int second)
        {
            string min = string.Format("{0:00}", UnityEngine.Mathf.FloorToInt(second / 60f));
            string ss = string.Format("{0:00}", second % 60);
            return min + ":" + ss;
        }

        /// <summary>
        /// 3725 seconds gives "01:02:05", and the hours field grows past two digits for long spans.
        /// </summary>
        public static string hhmmss(int second)
        {
            string hh = string.Format("{0:00}", UnityEngine.Mathf.FloorToInt(second / 3600f));
            string min = string.Format("{0:00}", UnityEngine.Mathf.FloorToInt((second % 3600) / (float)60));
            string ss = string.Format("{0:00}", (second % 3600) % 60);
            return hh + ":" + min + ":" + ss;
        }

        /// <summary>
        /// From two days up this returns only the whole day count as text, e.g. 172800 gives "2".
        /// Below that even 86400 goes to hhmm and gives "24:00".
        /// </summary>
        public static string DayOrHM(int second)
        {
            var day = second/60/60/24;
            if (day > 1)
            {
                return day.ToString();
            }
            return hhmm(second);
        }

        /// <summary>
        /// Treats d as milliseconds after the epoch taken in local time, so it is the inverse of
        /// ConvertDateTimeInt.
        /// </summary>
        public static DateTime ConvertIntDateTime(double d)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return startTime.AddMilliseconds(d);
        }

        /// <summary> 
        /// DateTime时间格式转换系统时间,精确到毫秒 
        /// </summary> 
        /// <param name="time">DateTime时间格式</param> 
        /// <returns>unix时间戳</returns> 
        public static double ConvertDateTimeInt(System.DateTime time)
        {
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return (time - startTime).TotalMilliseconds;
        }
    }
}
