using System;
using System.Globalization;

namespace SCAN.lib
{
    class DateTimeUtils
    {
        // 日付ピッカーの書式 (dd/MM/yyyy) の日付か
        public static bool validate(string date)
        {
            DateTime d;
            return DateTime.TryParseExact(date, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }
    }
}
