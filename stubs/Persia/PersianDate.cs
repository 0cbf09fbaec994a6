// Stand-in for the Persia library's PersianDate: only the members this project calls, with the
// calendar work done by System.Globalization.PersianCalendar.
using System;
using System.Globalization;

namespace Persia
{
    /// <summary>
    /// A date of the Persian calendar.
    /// </summary>
    public class PersianDate
    {
        public int Year;
        public int Month;
        public int Day;

        public PersianDate(DateTime date)
        {
            PersianCalendar calendar = new PersianCalendar();
            Year = calendar.GetYear(date);
            Month = calendar.GetMonth(date);
            Day = calendar.GetDayOfMonth(date);
        }
    }
}
