/*
 * Checks the date helpers: midnight of a given day and of the next day, with every smaller unit
 * dropped, and today, 7 or 30 days back as yyyy-MM-dd text.
 */
using System;
using System.Text.RegularExpressions;
using Common.DataBase;
using Xunit;

namespace Common.Tests
{
    public class DateSettingTests
    {
        [Fact]
        public void MidnightsAreExactAndFormatsKept()
        {
            // The extra 7 ticks make sure the sub-millisecond part is cut off too.
            DateTime time = new DateTime(2026, 3, 31, 8, 30, 15, 250).AddTicks(7);
            Assert.Equal(new DateTime(2026, 3, 31), DateSetting.GetToday0_00_00(time));
            // 31 March rolls over to 1 April, so month boundaries are covered.
            Assert.Equal(new DateTime(2026, 4, 1), DateSetting.GetTommow0_00_00(time));
            Assert.Equal(DateTime.Today.AddDays(1), DateSetting.GetTommow0_00_00());
            Assert.Equal(DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"), DateSetting.DateNow_30());
            Assert.Equal(DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd"), DateSetting.DateNow_7());
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), DateSetting.DateNow());
            // The current time has second resolution, with no fractional part.
            Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$"), DateSetting.DateTimeNow());
        }
    }
}
