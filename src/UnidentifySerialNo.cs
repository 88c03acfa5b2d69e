using System;

namespace SCAN
{
    /// <summary>
    /// 不明なシリアル
    /// </summary>
    public class UnidentifySerialNo
    {
        public static string table_name = "UnidentifySerialNo";

        private static int REMOVE_OLD_EXPIRED_BEFORE_DAY = 30;

        public static string getRemoveExpireSql()
        {
            // create_date is yyMMdd text; the cut-off is made by SQLite from today's date.
            return "DELETE FROM " + table_name
                + " WHERE create_date < substr(strftime('%Y%m%d', 'now', 'localtime', '-" + REMOVE_OLD_EXPIRED_BEFORE_DAY + " days'), 3)";
        }
    }
}
