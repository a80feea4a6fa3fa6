using System;
using System.Collections.Generic;
using System.Globalization;

namespace BELRITIA.WeekNumberUtils
{
    /// <summary>
    ///     This class represents an ISO 8601 Week Number, otherwise known as an ISO Week Date.
    /// </summary>
    /// <remarks>
    ///     Instances of this type are immutable
    /// </remarks>
    public class WeekNumber : IComparable, IComparable<WeekNumber>
    {
        /// <summary>
        /// Every constructor sets this after Year and Week, and ToString, the string conversion and
        /// GetHashCode all read it.
        /// </summary>
        readonly string formattedValue;

        public WeekNumber(int year, int week)
        {
            Week = week;
            Year = year;
            if (week < 1 || week > 53)
            {
                throw new ArgumentException("Week number must be between 1 and 53.", "week");
            }
            if (year <= 0)
            {
                throw new ArgumentException("Year must be greater than or equal to 1.", "year");
            }
            formattedValue = FormatValue();
        }

        public WeekNumber(DateTime date)
        {
            var dayOfWeek = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(date);
            // Monday to Wednesday move forward three days to Thursday to Saturday of the same
            // Monday-start week, so the Calendar reports the week holding that Thursday.
            if (dayOfWeek >= DayOfWeek.Monday && dayOfWeek <= DayOfWeek.Wednesday)
            {
                date = date.AddDays(3);
            }

            // Return the week of our adjusted day
            Week = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek,
                                                                DayOfWeek.Monday);
            //Our Nautical Year starts on 1st Jan but ends on 31st Dec. Starting the first week of the nautical year with monday.
            //Means edge months becomes shorter. To simplify counting BaseCamp weeks we have made a week fall in last week of same year.
            if ((date.Month == 1) && (Week > 51))
            {
                // This is tested on the shifted date. A January date still reporting week 52 or 53
                // belongs to the previous year, e.g. Friday 1 Jan 2021 gives week 53 of 2020.
                // December days shifted into January become week 1 of the new year.
                Year = date.Year - 1;
            }
            else
            {Year = date.Year;}

            formattedValue = FormatValue();
        }

        public WeekNumber(string weekNumber)
        {
            if (weekNumber == null)
            {
                throw new ArgumentNullException("weekNumber");
            }

            if (weekNumber.Length != 6)
            {
                throw new ArgumentException(
                    "Week number must be in the format 'yyyyww' where yyyy is a year and ww is a week number from 1 to 53.",
                    "weekNumber");
            }

            // A non-numeric part throws FormatException, rethrown as ArgumentException so every
            // bad format fails alike.
            try
            {
                Year = Convert.ToInt32(weekNumber.Substring(0, 4));
                Week = Convert.ToInt32(weekNumber.Substring(4, 2));
            }
            catch (FormatException)
            {
                throw new ArgumentException(
                    "Week number must be in the format 'yyyyww' where yyyy is a year and ww is a week number from 1 to 53.",
                    "weekNumber");
            }

            if (Year <= 0 || Week < 1 || Week > 53)
            {
                throw new ArgumentException(
                    "Week number must be in the format 'yyyyww' where yyyy is a year and ww is a week number from 1 to 53.",
                    "weekNumber");
            }
            formattedValue = FormatValue();
        }

        /// <summary>
        ///     Gets the Week Of number within the year
        /// </summary>
        public int Week { get; }

        /// <summary>
        ///     Gets the the Year that the week number falls in, as defined by ISO 8601
        /// </summary>
        public int Year { get; }

        /// <summary>
        ///     Gets a date within the week, which is always a thursday
        /// </summary>
        public DateTime Date
        {
            get
            {
                var startOfYear = new DateTime(Year, 1, 1);
                // This ranges from -2 to 4, so firstThursday falls between 30 Dec of the previous
                // year and 5 Jan.
                var daysTillThursday = DayOfWeek.Thursday - startOfYear.DayOfWeek;
                var firstThursday = startOfYear.AddDays(daysTillThursday);
                var weekOfFirstThursday =
                    CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(firstThursday, CalendarWeekRule.FirstFourDayWeek,
                                                                        DayOfWeek.Monday);
                var weekOfThisBaseCampWeek = Week;
                // A first Thursday in January already lies in week 1, so only Week - 1 whole weeks
                // are added. One in late December is in week 52 or 53, so Week whole weeks are
                // added. In 2021, 1 Jan is a Friday, firstThursday is 31 Dec 2020 (week 53), and
                // week 1 gives 7 Jan 2021.
                if (weekOfFirstThursday <= 1)
                {
                    weekOfThisBaseCampWeek -= 1;
                }
                return firstThursday.AddDays(weekOfThisBaseCampWeek*7);
            }
        }

        /// <summary>
        ///     Compares on week number to another
        ///     Implementation of the <see cref="System.IComparable" /> interface.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            // A string goes through the string constructor, so a malformed one throws
            // ArgumentException.
            if (obj is string)
            {
                return CompareTo(new WeekNumber((string) obj));
            }

            if (obj is WeekNumber)
            {
                return CompareTo((WeekNumber) obj);
            }

            throw new ArgumentException("Value must be either a week number or a string", "obj");
        }

        /// <summary>
        ///     Compares this week number with another
        /// </summary>
        public int CompareTo(WeekNumber other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            return Year == other.Year ? Week.CompareTo(other.Week) : Year.CompareTo(other.Year);
        }

        private string FormatValue()
        {
            // Year 2011, week 9 gives "201109".
            return Year.ToString("0000") + Week.ToString("00");
        }

        /// <summary>
        ///     Checks the left hand value is greater than the right
        /// </summary>
        public static bool operator >(WeekNumber left, WeekNumber right)
        {
            // Unlike ==, the ordering operators throw on null.
            if (left == null)
            {
                throw new ArgumentNullException("left");
            }

            if (right == null)
            {
                throw new ArgumentNullException("right");
            }

            if (left.Year > right.Year)
            {
                return true;
            }

            return left.Year == right.Year && left.Week > right.Week;
        }

        /// <summary>
        ///     Checks the left hand value is less than the right
        /// </summary>
        public static bool operator <(WeekNumber left, WeekNumber right)
        {
            if (left == null)
            {
                throw new ArgumentNullException("left");
            }

            if (right == null)
            {
                throw new ArgumentNullException("right");
            }

            if (left.Year < right.Year)
            {
                return true;
            }

            return left.Year == right.Year && left.Week < right.Week;
        }

        /// <summary>
        ///     Overriden equals operator, called when two WeekNumbers are compared using the '==' syntax
        /// </summary>
        public static bool operator ==(WeekNumber left, WeekNumber right)
        {
            // Return true if the fields match:
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // Return false if either but not both are null
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            // The null checks above use ReferenceEquals because == here would call this operator
            // again.
            return left.Year == right.Year && left.Week == right.Week;
        }

        /// <summary>
        ///     Overriden not-equals operator, called when WeekNumbers are compared using the '!=' syntax
        /// </summary>
        public static bool operator !=(WeekNumber left, WeekNumber right)
        {
            return !(left == right);
        }

        /// <summary>
        ///     Converts a WeekNumber to its String representation
        /// </summary>
        public static implicit operator string(WeekNumber weekNumber)
        {
            if (weekNumber == null)
            {
                return null;
            }
            return weekNumber.formattedValue;
        }

        /// <summary>
        ///     Converts a WeekNumber to its integer representation - eg. 201149 for week 49 of 2011
        /// </summary>
        public static implicit operator int(WeekNumber weekNumber)
        {
            // There is no null check, so a null instance throws NullReferenceException.
            return (weekNumber.Year*100) + weekNumber.Week;
        }

        /// <summary>
        ///     Returns a new WeekNumber instance for the week following the one specified
        /// </summary>
        public WeekNumber AddWeeks(int weeks)
        {
            // Date is a Thursday and whole weeks keep it one, so the DateTime constructor applies
            // no shift. Negative counts step back, and zero gives an equal new instance.
            return new WeekNumber(Date.AddDays(weeks*7));
        }

        /// <summary>
        ///     Overridden GetHashCode function
        /// </summary>
        public override int GetHashCode()
        {
            return formattedValue.GetHashCode();
        }

        /// <summary>
        ///     Returns a bool indicating wheter the specified 'obj' parameter value is equal to this one
        /// </summary>
        public override bool Equals(object obj)
        {
            var weekNumber = obj as WeekNumber;
            if (weekNumber == null)
            {
                return false;
            }
            return Year == weekNumber.Year && Week == weekNumber.Week;
        }

        /// <summary>
        ///     Returns a string representation of the current WeekNumber
        /// </summary>
        public override string ToString()
        {
            return formattedValue;
        }

        /// <summary>
        /// Weeks here run Thursday to Wednesday. Week 1 starts on the year's first Thursday, and
        /// earlier January days belong to the previous year's last week. So Monday 1 Jan 2018 is
        /// week 52 of 2017 here but week 1 of 2018 from the DateTime constructor.
        /// </summary>
        public static WeekNumber GetBELRITIAWeekFromDateTime(DateTime dateTime)
        {
            //Our Nautical Year starts on 1st Jan but ends on 31st Dec. Starting the first week of the nautical year with monday.
            //Means edge months becomes shorter. To simplify counting BaseCamp weeks we have made a week fall in last week of same year.

            var year = dateTime.Year;
            var yearStartDay = (int) new DateTime(dateTime.Year, 1, 1, 0, 0, 1).DayOfWeek;
            //1 to 53 for head only allign with monday. In C#, day of week is in between 0 and 6.
            //So, make it in between 1 to 7. 
            var weekOneFirstDay = ((11 - yearStartDay)%7) + 1;
            // weekOneFirstDay is the day of the year of the first Thursday, always 1 to 7. If 1
            // Jan is a Monday (1), it is ((11 - 1) % 7) + 1 = 4.
            var dayOfTheYear = dateTime.DayOfYear;
            int week;
            if (dayOfTheYear < weekOneFirstDay)
            {
                var previousYearStartDay = (int) new DateTime(dateTime.Year - 1, 1, 1, 0, 0, 1).DayOfWeek;
                var previousYearWeekOneFirstDay = ((11 - previousYearStartDay)%7) + 1;
                // The span from last year's first Thursday to this year's is whole weeks, so
                // dividing by 7 gives last year's final week, 52 or 53. For 1 Jan 2018 this is
                // (365 - 5 + 4) / 7 = 52.
                week = (new DateTime(dateTime.Year - 1, 12, 31, 0, 0, 1).DayOfYear - previousYearWeekOneFirstDay + weekOneFirstDay)/7;
                year--;
            }
            else
            {
                // With the first Thursday on day 4, days 4 to 10 are week 1 and day 11 starts week
                // 2.
                week = ((dayOfTheYear - weekOneFirstDay) / 7) + 1;
            }
            
            return new WeekNumber(year, week);
        }

        public static IEnumerable<WeekNumber> GetBELRITIA52WeekNumbers(DateTime today)
        {
            // The list is newest first: today's week, then 51 earlier ones. A 7-day step always
            // reaches the previous week, so none repeats or is skipped.
            var weeks = new List<WeekNumber>();

            for (var i = 0; i < 52; i++)
            {
                weeks.Add(GetBELRITIAWeekFromDateTime(today));
                today = today.AddDays(-7);
            }

            return weeks;
        }

    }
}
