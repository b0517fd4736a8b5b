/*
 * Static helpers that derive times from the local clock, DateTime.Now. They return the current
 * moment, the moment shifted by whole days, midnight of a given day or of the following day, and
 * yyyy-MM-dd or yyyy-MM-dd HH:mm:ss strings. Every helper reads the clock on its own, so two calls
 * can see different instants. The string helpers build on the DateTime helpers where one exists.
 */
using System;
using ZYUtilTools;
using ZYARSDAL.DB;
using ZYARSDAL;

namespace Common.DataBase
{
    /// <summary>
    /// 日期业务类
    /// </summary>
    public class DateSetting
    {
        /// <summary>
        /// 获取当前日期（格式yyyy-MM-dd HH:mm:ss）
        /// </summary>
        /// <returns></returns>
        public static DateTime GetNowDate()
        {
            DateTime date = DateTime.Now;
            return date;
        }


        /// <summary>
        /// 获取30天以前的日期（格式yyyy-MM-dd HH:mm:ss）
        /// </summary>
        /// <returns></returns>
        public static DateTime GetNowDate_30()
        {
            // Shifting by days keeps the time of day, so 14:35 now gives 14:35 thirty days
            // earlier.
            DateTime date = DateTime.Now.AddDays(-30);
            return date;
        }

        /// <summary>
        /// 获取7天以前的日期（格式yyyy-MM-dd HH:mm:ss）
        /// </summary>
        /// <returns></returns>
        public static DateTime GetNowDate_7()
        {
            DateTime date = DateTime.Now.AddDays(-7);
            return date;
        }

        /// <summary>
        /// 获取偏移day后当前时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetNowDateVal(int day)
        {
            // A negative day goes back in time, so -7 matches GetNowDate_7.
            DateTime date = DateTime.Now.AddDays(day);
            return date;
        }


        /// <summary>
        /// 计算当天0点时间
        /// </summary>
        public static DateTime GetToday0_00_00(DateTime todayMidnight)
        {
            //计算当天0点时间
            if (todayMidnight.Hour != 0)
                todayMidnight = todayMidnight.AddHours(0 - todayMidnight.Hour);
            // The steps subtract only parts of the day, so the date never changes. For example,
            // 14:35:20.123 becomes 00:35:20.123, then 00:00:20.123, then 00:00:00.123.
            if (todayMidnight.Minute != 0)
                todayMidnight = todayMidnight.AddMinutes(0 - todayMidnight.Minute);
            if (todayMidnight.Second != 0)
                todayMidnight = todayMidnight.AddSeconds(0 - todayMidnight.Second);
            // Ticks modulo TicksPerSecond is the fraction below one second, so removing it turns
            // 00:00:00.123 into exactly 00:00:00.
            todayMidnight = todayMidnight.AddTicks(0 - todayMidnight.Ticks % TimeSpan.TicksPerSecond);

            return todayMidnight;

        }

        /// <summary>
        /// 计算明天0点时间
        /// </summary>
        public static DateTime GetTommow0_00_00()
        {
            DateTime dt = DateTime.Now;
            dt = GetToday0_00_00(dt);
            // Truncation happens before adding a day, so 23:59 and 00:01 both give the next day at
            // 00:00.
            return dt.AddDays(1);

        }

        /// <summary>
        /// 计算传入时间的明天0点时间
        /// </summary>
        public static DateTime GetTommow0_00_00(DateTime dt)
        {
            // Same as the parameterless overload, but for the caller's time instead of now.
            dt = GetToday0_00_00(dt);
            return dt.AddDays(1);

        }

        /// <summary>
        /// 获取30天以前的日期（格式yyyy-MM-dd）
        /// </summary>
        /// <returns></returns>
        public static string DateNow_30()
        {
            string date = GetNowDate_30().ToString("yyyy-MM-dd");
            return date;
        }

        /// <summary>
        /// 获取7天以前的日期（格式yyyy-MM-dd）
        /// </summary>
        /// <returns></returns>
        public static string DateNow_7()
        {
            string date = GetNowDate_7().ToString("yyyy-MM-dd");
            return date;
        }

        /// <summary>
        /// 获取当前日期（格式yyyy-MM-dd）
        /// </summary>
        /// <returns></returns>
        public static string DateNow()
        {
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            return date;
        }

        /// <summary>
        /// 获取当前日期（格式yyyy-MM-dd HH:mm:ss）
        /// </summary>
        /// <returns></returns>
        public static string DateTimeNow()
        {
            // HH is the 24-hour clock, so 14:05 prints as 14:05:00 and not 02:05:00.
            string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return date;
        }


    }
}
