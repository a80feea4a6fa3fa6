using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace BELRITIA.WeekNumberUtils.Tests
{
    /// <summary>
    ///     Tests of the WeekNumber class through its public calls
    /// </summary>
    public class WeekNumberTests
    {
        /// <summary>
        ///     A week outside 1 to 53 or a year below 1 is refused, naming that parameter
        /// </summary>
        [Theory]
        [InlineData(2011, 0, "week")]
        [InlineData(2011, 54, "week")]
        [InlineData(0, 1, "year")]
        public void YearAndWeekOutOfRangeThrowNamingTheParameter(int year, int week, string parameter)
        {
            var e = Assert.Throws<ArgumentException>(() => new WeekNumber(year, week));
            Assert.Equal(parameter, e.ParamName);
        }

        /// <summary>
        ///     Dates at the year edges fall in the ISO week of their Thursday
        /// </summary>
        [Theory]
        [InlineData(2021, 1, 1, 2020, 53)]
        [InlineData(2018, 12, 31, 2019, 1)]
        [InlineData(2025, 12, 31, 2026, 1)]
        [InlineData(2017, 1, 1, 2016, 52)]
        public void DateGivesItsIsoWeekAtTheYearEdges(int year, int month, int day, int weekYear, int week)
        {
            var weekNumber = new WeekNumber(new DateTime(year, month, day));
            Assert.Equal(weekYear, weekNumber.Year);
            Assert.Equal(week, weekNumber.Week);
        }

        /// <summary>
        ///     A yyyyww string gives its year and week, and null is refused
        /// </summary>
        [Fact]
        public void StringIsReadAsYearAndWeek()
        {
            var weekNumber = new WeekNumber("201109");
            Assert.Equal(2011, weekNumber.Year);
            Assert.Equal(9, weekNumber.Week);
            Assert.Throws<ArgumentNullException>(() => new WeekNumber((string) null));
        }

        /// <summary>
        ///     A wrong length, a non-numeric part, year 0000, or week 00 or 54 is refused
        /// </summary>
        [Theory]
        [InlineData("20119")]
        [InlineData("2011x9")]
        [InlineData("201100")]
        [InlineData("201154")]
        [InlineData("000001")]
        public void MalformedStringThrows(string weekNumber)
        {
            var e = Assert.Throws<ArgumentException>(() => new WeekNumber(weekNumber));
            Assert.Equal("weekNumber", e.ParamName);
        }

        /// <summary>
        ///     Date is the Thursday, whether the first Thursday is in January or the previous December
        /// </summary>
        [Theory]
        [InlineData(2020, 1, 2020, 1, 2)]
        [InlineData(2021, 1, 2021, 1, 7)]
        public void DateIsTheThursdayOfTheWeek(int weekYear, int week, int year, int month, int day)
        {
            Assert.Equal(new DateTime(year, month, day), new WeekNumber(weekYear, week).Date);
        }

        /// <summary>
        ///     CompareTo orders week numbers and yyyyww strings, and refuses null and other values
        /// </summary>
        [Fact]
        public void CompareToOrdersWeekNumbersAndStrings()
        {
            var weekNumber = new WeekNumber(2011, 9);
            Assert.Equal(0, weekNumber.CompareTo((object) new WeekNumber("201109")));
            Assert.True(weekNumber.CompareTo((object) "201110") < 0);
            Assert.True(weekNumber.CompareTo(new WeekNumber(2010, 52)) > 0);
            Assert.Throws<ArgumentNullException>(() => weekNumber.CompareTo((object) null));
            Assert.Throws<ArgumentException>(() => weekNumber.CompareTo(201109));
            Assert.Throws<ArgumentException>(() => weekNumber.CompareTo((object) "2011x9"));
        }

        /// <summary>
        ///     The ordering operators compare the year before the week, and refuse null
        /// </summary>
        [Fact]
        public void OrderingOperatorsCompareYearBeforeWeek()
        {
            var early = new WeekNumber(2010, 52);
            var later = new WeekNumber(2011, 1);
            var latest = new WeekNumber(2011, 2);
            Assert.True(early < later);
            Assert.False(later < early);
            Assert.True(latest > later);
            Assert.False(early > later);
            Assert.Throws<ArgumentNullException>(() => null < later);
            Assert.Throws<ArgumentNullException>(() => later > null);
        }

        /// <summary>
        ///     The same week made in different ways is equal and hashes alike; null, other types and other weeks are not
        ///     equal, so a set keeps every distinct week
        /// </summary>
        [Fact]
        public void SameWeekMadeInDifferentWaysIsEqual()
        {
            var fromParts = new WeekNumber(2021, 1);
            var fromString = new WeekNumber("202101");
            var fromDate = new WeekNumber(new DateTime(2021, 1, 4));
            Assert.True(fromParts == fromString);
            Assert.False(fromParts != fromDate);
            Assert.True(fromParts.Equals(fromDate));
            Assert.Equal(fromParts.GetHashCode(), fromDate.GetHashCode());
            Assert.True(fromParts != new WeekNumber(2021, 2));
            Assert.False(fromParts == null);
            Assert.False(null == fromParts);
            Assert.False(fromParts.Equals("202101"));
            var allWeeks = Enumerable.Range(1, 9999)
                                     .SelectMany(y => Enumerable.Range(1, 52).Select(w => new WeekNumber(y, w)));
            Assert.Equal(9999 * 52, new HashSet<WeekNumber>(allWeeks).Count);
        }

        /// <summary>
        ///     The string and int conversions give yyyyww
        /// </summary>
        [Fact]
        public void ConvertsToStringAndInt()
        {
            Assert.Equal("201109", new WeekNumber(2011, 9).ToString());
            string converted = new WeekNumber(2011, 9);
            Assert.Equal("201109", converted);
            converted = (WeekNumber) null;
            Assert.Null(converted);
            int number = new WeekNumber(2011, 49);
            Assert.Equal(201149, number);
        }

        /// <summary>
        ///     AddWeeks steps forward and back across a year end
        /// </summary>
        [Fact]
        public void AddWeeksStepsAcrossTheYearEnd()
        {
            var lastWeek = new WeekNumber(2020, 53);
            var next = lastWeek.AddWeeks(1);
            Assert.Equal(new WeekNumber(2021, 1), next);
            Assert.Equal(lastWeek, next.AddWeeks(-1));
            Assert.Equal(lastWeek, lastWeek.AddWeeks(0));
        }

        /// <summary>
        ///     BELRITIA weeks run Thursday to Wednesday from the first Thursday of the year
        /// </summary>
        [Theory]
        [InlineData(2018, 1, 1, 2017, 52)]
        [InlineData(2018, 1, 4, 2018, 1)]
        [InlineData(2018, 1, 10, 2018, 1)]
        [InlineData(2018, 1, 11, 2018, 2)]
        [InlineData(2016, 1, 6, 2015, 53)]
        public void BelritiaWeeksRunThursdayToWednesday(int year, int month, int day, int weekYear, int week)
        {
            Assert.Equal(new WeekNumber(weekYear, week),
                         WeekNumber.GetBELRITIAWeekFromDateTime(new DateTime(year, month, day)));
        }

        /// <summary>
        ///     The 52 BELRITIA weeks run back from today's week, one week at a time
        /// </summary>
        [Fact]
        public void Belritia52WeeksRunBackFromTodayAcrossTheYearEnd()
        {
            var weeks = WeekNumber.GetBELRITIA52WeekNumbers(new DateTime(2016, 1, 20)).ToList();
            Assert.Equal(52, weeks.Count);
            Assert.Equal(new WeekNumber(2016, 2), weeks[0]);
            Assert.Equal(new WeekNumber(2015, 53), weeks[2]);
            Assert.Equal(new WeekNumber(2015, 4), weeks[51]);
            for (var i = 1; i < weeks.Count; i++)
            {
                Assert.Equal(weeks[i - 1].AddWeeks(-1), weeks[i]);
            }
        }
    }
}
