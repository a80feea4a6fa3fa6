/*
 * Reads each argument as a yyyy-MM-dd date or, failing that, as a yyyyww week number, and prints
 * details from WeekNumber. Dates get their ISO week, its Thursday, the next week and the BELRITIA
 * week; week numbers get only their Thursday.
 */
using System;
using System.Globalization;

namespace BELRITIA.WeekNumberUtils.Example
{
    /// <summary>
    ///     Prints the weeks of the dates (yyyy-MM-dd) and yyyyww week numbers given as arguments.
    /// </summary>
    public static class Program
    {
        /// <summary>
        ///     Prints one line for each argument, and returns 1 when any of them is malformed
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: give dates as yyyy-MM-dd and week numbers as yyyyww.");
                return 1;
            }

            var exitCode = 0;
            foreach (var arg in args)
            {
                try
                {
                    DateTime date;
                    // The exact invariant-culture format means only a dashed date takes this
                    // branch, so an argument like "201109" falls through to week parsing.
                    if (DateTime.TryParseExact(arg, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None,
                                               out date))
                    {
                        var week = new WeekNumber(date);
                        Console.WriteLine("{0}: ISO week {1}, Thursday {2:yyyy-MM-dd}, next week {3}, BELRITIA week {4}",
                                          arg, week, week.Date, week.AddWeeks(1),
                                          WeekNumber.GetBELRITIAWeekFromDateTime(date));
                    }
                    else
                    {
                        // A malformed week string throws an ArgumentException here, which the
                        // catch below reports.
                        Console.WriteLine("{0}: Thursday {1:yyyy-MM-dd}", arg, new WeekNumber(arg).Date);
                    }
                }
                catch (ArgumentException e)
                {
                    Console.Error.WriteLine("{0}: {1}", arg, e.Message);
                    // The loop goes on, so one bad argument still leaves later ones printed.
                    exitCode = 1;
                }
            }

            return exitCode;
        }
    }
}
