/*
 * Models one row of the Schedule table and builds the SQL text that other code runs against it. An
 * instance carries one row's fields, and getInsertSql, getUpdateSql and getDeleteSql turn it into
 * a single statement. Each text value goes between double quotes after escapeSql doubles any quote
 * inside it. The static query builders return SELECT text that groups rows by filename and gives
 * each file's name with its latest date: files that finished cleanly, files with mixed outcomes,
 * and files past a retention cutoff. The static schedules list is shared state that
 * LoadCollectionData hands out as it is.
 */
using System;
using Bt.LibDef;
using Bt.FileLib;
using System.Text;
using System.Collections.Generic;

using SCAN.lib;

namespace SCAN
{
    /// <summary>
    /// One instance stands for one Schedule row; the static members below are shared by every
    /// instance and by the query builders.
    /// </summary>
    public class Schedule
    {
        /// <summary>
        /// Shared list that nothing in this class fills; it stays null until other code assigns it,
        /// and LoadCollectionData hands back this same reference.
        /// </summary>
        public static List<Schedule> schedules { get; set; }
        /// <summary>
        /// Used by the insert, update and delete builders only; the grouping queries spell the
        /// table name Schedule directly, so renaming it here does not reach them.
        /// </summary>
        public static string table_name = "Schedule";

        /// <summary>
        /// Database column names used to build the row statements; like the table name, the
        /// grouping queries write these names out themselves instead of reading them here.
        /// </summary>
        public static class Column
        {
            public static string id = "id";
            public static string shipping_date = "shipping_date";
            public static string customer = "customer";
            public static string seq_no = "seq_no";
            public static string ctn_no = "ctn_no";
            public static string zalmerel_no = "zalmerel_no";
            public static string pridetix_no = "pridetix_no";
            public static string cust_no = "cust_no";
            public static string cust_code = "cust_code";
            public static string pallet_no = "pallet_no";
            public static string back_no = "back_no";
            public static string qty = "qty";
            public static string parts_read_qty = "parts_read_qty";
            public static string label_read_qty = "label_read_qty";
            public static string filename = "filename";
            public static string create_date = "create_date";
            public static string create_time = "create_time";
            public static string create_by = "create_by";
            public static string update_date = "update_date";
            public static string update_time = "update_time";
            public static string update_by = "update_by";
            public static string status = "status";
            public static string status1 = "status1";
            public static string status2 = "status2";
            public static string match_count = "match_count";
            public static string export = "export";
        }

        /// <summary>
        /// Column headings for display, keyed like Column. Several repeat: the create and update
        /// pairs share Work date and User ID, and all three status columns read STATUS, so a
        /// heading does not identify a single column.
        /// </summary>
        public static class DisplayColumnName
        {
            public static string id = "Id";
            public static string shipping_date = "Shipping date";
            public static string customer = "Check sheet No";
            public static string seq_no = "No";
            public static string ctn_no = "CTN No";
            public static string zalmerel_no = "ZALMEREL P/N";
            public static string pridetix_no = "PRIDETIX P/N";
            public static string cust_no = "Customer P/N";
            public static string cust_code = "Customer";
            public static string pallet_no = "PALLET NO.";
            public static string back_no = "BACK NO.";
            public static string qty = "Qty";
            public static string parts_read_qty = "Parts read";
            public static string label_read_qty = "Label read";
            public static string filename = "Filename";
            public static string create_date = "Work date";
            public static string create_time = "Work time";
            public static string create_by = "User ID";
            public static string update_date = "Work date";
            public static string update_time = "Work time";
            public static string update_by = "User ID";
            public static string status = "STATUS";
            public static string status1 = "STATUS";
            public static string status2 = "STATUS";
            public static string match_count = "Match count";
            public static string export = "Export";

        }

        /// <summary>
        /// Retention spans in days: getRemoveOldSuccessSql selects cleanly finished files whose
        /// latest date is more than 10 days back, and getRemoveExpireSql selects any file more than
        /// 30 days back.
        /// </summary>
        private static int REMOVE_OLD_SUCCESS_BEFORE_DAY = 10;
        private static int REMOVE_OLD_EXPIRED_BEFORE_DAY = 30;

        /// <summary>
        /// Not written by getInsertSql, so its value on a new row comes from the table.
        /// </summary>
        public int Id { get; set; }
        public string Shipping_date { get; set; }
        public string Customer { get; set; }
        public string Seq_no { get; set; }
        public string Ctn_no { get; set; }
        public string Zalmerel_no { get; set; }
        public string Pridetix_no { get; set; }
        public string Cust_no { get; set; }
        public string Cust_code { get; set; }
        public string Pallet_no { get; set; }
        public string Back_no { get; set; }
        /// <summary>
        /// Qty goes into the SQL as a bare number; none of the statement builders here write the
        /// read counts, Match_count, Export or the three status fields below.
        /// </summary>
        public int Qty { get; set; }
        public int Parts_read_qty { get; set; }
        public int Label_read_qty { get; set; }
        public string Filename { get; set; }
        /// <summary>
        /// Dates are kept as six-digit yyMMdd text and times as HHmmss. The queries cast the dates
        /// to decimal and compare them as numbers, with year first, then month, then day, so a
        /// larger number means a later day.
        /// </summary>
        public string Create_date { get; set; }
        public string Create_time { get; set; }
        public string Create_by { get; set; }
        public string Update_date { get; set; }
        public string Update_time { get; set; }
        public string Update_by { get; set; }
        public string Status { get; set; }
        public string Status1 { get; set; }
        public string Status2 { get; set; }
        public int Match_count { get; set; }
        public int Export { get; set; }

        /// <summary>
        /// Leaves every string null and every number zero; a null field passes through escapeSql
        /// unchanged, and string concatenation writes it as nothing, so it is stored as an empty
        /// quoted value.
        /// </summary>
        public Schedule()
        {

        }

        /// <summary>
        /// Stamps both the creation and the update fields with the given user and the current
        /// clock; DateTime.Now is read separately for each field.
        /// </summary>
        public Schedule(string user, string filename)
        {
            this.Filename = filename;
            this.Create_date = DateTime.Now.ToString("yyMMdd");
            this.Create_time = DateTime.Now.ToString("HHmmss");
            this.Create_by = user;
            this.Update_date = DateTime.Now.ToString("yyMMdd");
            this.Update_time = DateTime.Now.ToString("HHmmss");
            this.Update_by = user;

        }
        

        /// <summary>
        /// Returns the shared schedules reference itself, not a copy, so callers see and change the
        /// same list; it is null until something assigns it.
        /// </summary>
        public static List<Schedule> LoadCollectionData()
        {
            
            return schedules;
        }

        /// <summary>
        /// Every text value sits between double quotes in the statements, so each quote inside it
        /// is doubled to stay part of the value: ab"c becomes ab""c. Null is returned as null.
        /// </summary>
        private static string escapeSql(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Builds one INSERT covering 15 columns, with names and values listed in the same order.
        /// Each text value is escaped and quoted and qty is written unquoted; id, the read counts,
        /// the update fields, statuses, match_count and export are left to the table.
        /// </summary>
        public StringBuilder getInsertSql()
        {
            StringBuilder sql = new StringBuilder("INSERT INTO " + Schedule.table_name
                                                + "(" + Schedule.Column.shipping_date + "," + Schedule.Column.customer + "," + Schedule.Column.seq_no + "," + Schedule.Column.ctn_no + "," + Schedule.Column.zalmerel_no + "," + Schedule.Column.pridetix_no + "," + Schedule.Column.cust_no + "," + Schedule.Column.cust_code + "," + Schedule.Column.pallet_no + "," + Schedule.Column.back_no + "," + Schedule.Column.qty + "," + Schedule.Column.filename + "," + Schedule.Column.create_date + "," + Schedule.Column.create_time + "," + Schedule.Column.create_by + " )"
                                                + " VALUES(\"" + escapeSql(Shipping_date) + "\",\"" + escapeSql(Customer) + "\",\"" + escapeSql(Seq_no) + "\",\"" + escapeSql(Ctn_no) + "\",\"" + escapeSql(Zalmerel_no) + "\",\"" + escapeSql(Pridetix_no) + "\",\"" + escapeSql(Cust_no) + "\",\"" + escapeSql(Cust_code) + "\",\"" + escapeSql(Pallet_no) + "\",\"" + escapeSql(Back_no) + "\"," + Qty + ",\"" + escapeSql(Filename) + "\",\"" + escapeSql(Create_date) + "\",\"" + escapeSql(Create_time) + "\",\"" + escapeSql(Create_by) + "\");");
            return sql;
        }

        /// <summary>
        /// Takes Update_date, Update_time and Update_by as they stand, so the caller has to set
        /// them for the edit; only the two-argument constructor fills them, with the time of
        /// construction.
        /// </summary>
        public StringBuilder getUpdateSql()
        {
            // Rows are matched by shipping_date plus pridetix_no, so those two act as the key and
            // are never changed here; every row sharing that pair is updated together. Creation
            // fields and status columns are left untouched.
            StringBuilder sql = new StringBuilder("UPDATE " + Schedule.table_name
                                                + " SET "
                                                + Schedule.Column.customer + "=\"" + escapeSql(Customer) + "\","
                                                + Schedule.Column.seq_no + "=\"" + escapeSql(Seq_no) + "\","
                                                + Schedule.Column.ctn_no + "=\"" + escapeSql(Ctn_no) + "\","
                                                + Schedule.Column.zalmerel_no + "=\"" + escapeSql(Zalmerel_no) + "\","
                                                + Schedule.Column.cust_no + "=\"" + escapeSql(Cust_no) + "\","
                                                + Schedule.Column.cust_code + "=\"" + escapeSql(Cust_code) + "\","
                                                + Schedule.Column.pallet_no + "=\"" + escapeSql(Pallet_no) + "\","
                                                + Schedule.Column.back_no + "=\"" + escapeSql(Back_no) + "\","
                                                + Schedule.Column.qty + "=" + Qty + ","
                                                + Schedule.Column.filename + "=\"" + escapeSql(Filename) + "\","
                                                + Schedule.Column.update_date+ "=\"" + escapeSql(Update_date) + "\","
                                                + Schedule.Column.update_time + "=\"" + escapeSql(Update_time) + "\","
                                                + Schedule.Column.update_by + "=\"" + escapeSql(Update_by) + "\" WHERE "
                                                + Schedule.Column.shipping_date + "=\"" + escapeSql(Shipping_date) + "\" AND " + Schedule.Column.pridetix_no + "=\"" + escapeSql(Pridetix_no) + "\";");
            return sql;
        }

        public StringBuilder getDeleteSql()
        {
            // Deletes by the same shipping_date plus pridetix_no pair that getUpdateSql matches
            // on, so all rows sharing that pair go at once.
            StringBuilder sql = new StringBuilder("DELETE FROM " + Schedule.table_name
                                                + " WHERE "
                                                + Schedule.Column.shipping_date + "=\"" + escapeSql(Shipping_date) + "\" AND " 
                                                + Schedule.Column.pridetix_no + "=\"" + escapeSql(Pridetix_no) + "\";");
            return sql;
        }

        /// <summary>
        /// Joins 12 heading names with the given delimiter and puts none at the end; multi-word
        /// names other than Shipping date are wrapped in double quotes. With a comma it begins
        /// #,Shipping date,"Working date","Working time",No and ends ,STATUS.
        /// </summary>
        public static String getCsvHeaderColumnName(String delimiter)
        {
            return "#" + delimiter
                + "Shipping date" + delimiter
                + "\"Working date\"" + delimiter
                + "\"Working time\"" + delimiter
                + "No" + delimiter
                + "\"JALVOTRA P/N\"" + delimiter
                + "\"PRIDETIX P/N\"" + delimiter
                + "\"Customer P/N\"" + delimiter
                + "Customer" + delimiter
                + "Qty" + delimiter
                + "\"Operator ID\"" + delimiter
                + "STATUS";
        }

        /// <summary>
        /// Selects each file that finished cleanly and still has unexported rows, with the latest
        /// date among those rows. Each row's status is mapped to one outcome, the distinct outcomes
        /// per file are counted, and a file qualifies only when it has exactly one outcome and that
        /// outcome is OK, which means every row has status Complete. The export filter applies
        /// after the join, so maxdate ignores exported rows and a file with none left is absent.
        /// </summary>
        public static string getSuccessWorkbookSql()
        {
            // Innermost mapping: status OK becomes WORKING and Complete becomes OK. An empty
            // status falls back to status1, where OK and Complete both become WORKING, NG stays NG
            // and anything else passes through; any other status passes through. maxdate uses
            // create_date where update_date is empty.
            String sql = "  SELECT s.filename\r\n" +
                    "	                    , MAX(\r\n" +
	                "		                    CASE s.update_date\r\n" +
			        "			                    WHEN ''\r\n" +
				    "			                    THEN CAST(s.create_date as decimal)\r\n" +
			        "			                    ELSE CAST(s.update_date as decimal)\r\n" +
		            "		                    END\r\n" +
	                "	                    ) AS maxdate\r\n" +
                    "                   FROM Schedule s\r\n" +
        	        "                   INNER JOIN\r\n" +
        	        "                   (\r\n" +
        		    "	                    SELECT filename \r\n" +
		            "		                    , MIN(status) AS status\r\n" +
		            "		                    , count(*) AS c\r\n" +
        		    "	                    FROM\r\n" +
        		    "	                    (\r\n" +
		            "		                    SELECT filename, status, count(*)\r\n" +
		            "		                    FROM\r\n" +
		            "		                    (\r\n" +
        			"			                    SELECT filename, \r\n" +
		       	    "				                    CASE status\r\n" +
                    "                                        WHEN 'OK'\r\n" +
                    "                                            THEN 'WORKING'\r\n" +
                    "                                        WHEN 'Complete'\r\n" +
                    "                                            THEN 'OK'\r\n" +
			        "						                WHEN ''\r\n" +
			        "							                THEN CASE status1\r\n" +
			        "								                WHEN 'OK'\r\n" +
			        "									                THEN 'WORKING'\r\n" +
			        "								                WHEN 'Complete'\r\n" +
			        "									                THEN 'WORKING'\r\n" +
			        "								                WHEN 'NG'\r\n" +
			        "									                THEN 'NG'\r\n" +
			        "								                ELSE status1\r\n" +
			        "								                END\r\n" +
                    "                                        ELSE status\r\n" +
                    "                                        END status\r\n" +
        			"			                    FROM Schedule\r\n" +
        		    "		                    ) a\r\n" +
        		    "		                    GROUP BY filename, status\r\n" +
        	        "	                    )\r\n" +
        	        "	                    GROUP BY filename\r\n" +
        	        "	                    HAVING status = 'OK'\r\n" +
        	        "	                    AND c = 1\r\n" +
                    "                   ) a\r\n" +
                    "                   ON a.filename = s.filename\r\n" +
                    "                   WHERE s.export = 0\r\n" +
                    "                   GROUP BY s.filename\r\n" +
                    "                   ";

            return sql;
        }

        /// <summary>
        /// Selects files whose rows map to more than one outcome, using the same mapping as
        /// getSuccessWorkbookSql, with the latest date over all their rows; there is no export
        /// filter here. Rows with Complete, Complete and OK give the outcomes OK and WORKING, so c
        /// = 2 and the file is listed. A file whose rows all give one outcome, such as all NG,
        /// appears in neither this query nor the success query.
        /// </summary>
        public static string getUnsuccessWorkbookSql()
        {
            String sql = "  SELECT s.filename\r\n" +
                    "	                    , MAX(\r\n" +
	                "		                    CASE s.update_date\r\n" +
			        "			                    WHEN ''\r\n" +
				    "			                    THEN CAST(s.create_date as decimal)\r\n" +
			        "			                    ELSE CAST(s.update_date as decimal)\r\n" +
		            "		                    END\r\n" +
	                "	                    ) AS maxdate\r\n" +
                    "                   FROM Schedule s\r\n" +
        	        "                   INNER JOIN\r\n" +
        	        "                   (\r\n" +
        		    "	                    SELECT filename \r\n" +
		            "		                    , MIN(status) AS status\r\n" +
		            "		                    , count(*) AS c\r\n" +
        		    "	                    FROM\r\n" +
        		    "	                    (\r\n" +
		            "		                    SELECT filename, status, count(*)\r\n" +
		            "		                    FROM\r\n" +
		            "		                    (\r\n" +
        			"			                    SELECT filename, \r\n" +
		       	    "				                    CASE status\r\n" +
                    "                                        WHEN 'OK'\r\n" +
                    "                                            THEN 'WORKING'\r\n" +
                    "                                        WHEN 'Complete'\r\n" +
                    "                                            THEN 'OK'\r\n" +
			        "						                WHEN ''\r\n" +
			        "							                THEN CASE status1\r\n" +
			        "								                WHEN 'OK'\r\n" +
			        "									                THEN 'WORKING'\r\n" +
			        "								                WHEN 'Complete'\r\n" +
			        "									                THEN 'WORKING'\r\n" +
			        "								                WHEN 'NG'\r\n" +
			        "									                THEN 'NG'\r\n" +
			        "								                ELSE status1\r\n" +
			        "								                END\r\n" +
                    "                                        ELSE status\r\n" +
                    "                                        END status\r\n" +
        			"			                    FROM Schedule\r\n" +
        		    "		                    ) a\r\n" +
        		    "		                    GROUP BY filename, status\r\n" +
        	        "	                    )\r\n" +
        	        "	                    GROUP BY filename\r\n" +
                    "                        HAVING c > 1\r\n" +
                    "                   ) a\r\n" +
                    "                   ON a.filename = s.filename\r\n" +
                    "                   GROUP BY s.filename\r\n" +
                    "                   ";

            return sql;
        }

        /// <summary>
        /// Returns a SELECT, not a DELETE: it lists each file whose latest date over all its rows,
        /// whatever their status, is more than REMOVE_OLD_EXPIRED_BEFORE_DAY (30) days before now,
        /// and leaves the removal to the caller.
        /// </summary>
        public static string getRemoveExpireSql()
        {
            string sql;

            // The cutoff is today minus 30 days in yyMMdd form. It goes into the query unquoted,
            // so it is compared as a number against maxdate; the test is strict, so a file dated
            // exactly on the cutoff day is not selected.
            DateTime beforeDate = DateTime.Now;
            beforeDate = beforeDate.AddDays((-1) * REMOVE_OLD_EXPIRED_BEFORE_DAY);
            String strBeforeDate = beforeDate.ToString("yyMMdd");

            // maxdate per file takes update_date, or create_date where update_date is empty, and
            // keeps the largest.
            sql = String.Format(
                "  SELECT filename, \r\n" +
                "                    MAX(\r\n" +
                "\t                    CASE update_date\r\n" +
                "\t\t                    WHEN ''\r\n" +
                "\t\t\t                    THEN CAST(create_date as decimal)\r\n" +
                "\t\t                    ELSE CAST(update_date as decimal)\r\n" +
                "\t                    END\r\n" +
                "\t                    ) AS maxdate\r\n" +
                "                    FROM Schedule \r\n" +
                "                    GROUP BY filename\r\n" +
                "                    HAVING maxdate < {0}\r\n" +
                "                    ", strBeforeDate );
            return sql;
        }

        /// <summary>
        /// Applies the same clean-finish test as getSuccessWorkbookSql, without its export filter,
        /// limited to files whose latest date lies more than REMOVE_OLD_SUCCESS_BEFORE_DAY (10)
        /// days back; like getRemoveExpireSql, it only selects filenames and dates.
        /// </summary>
        public static string getRemoveOldSuccessSql()
        {
            string sql;

            // The cutoff is built as in getRemoveExpireSql but 10 days back and compared the same
            // strict way, so a file whose latest date is exactly 10 days ago is kept.
            DateTime beforeDate = DateTime.Now;
            beforeDate = beforeDate.AddDays((-1) * REMOVE_OLD_SUCCESS_BEFORE_DAY);
            String strBeforeDate = beforeDate.ToString("yyMMdd");

            sql = String.Format(
                "  SELECT s.filename\r\n" +
                    "	                    , MAX(\r\n" +
	                "		                    CASE s.update_date\r\n" +
			        "			                    WHEN ''\r\n" +
				    "			                    THEN CAST(s.create_date as decimal)\r\n" +
			        "			                    ELSE CAST(s.update_date as decimal)\r\n" +
		            "		                    END\r\n" +
	                "	                    ) AS maxdate\r\n" +
                    "                   FROM Schedule s\r\n" +
        	        "                   INNER JOIN\r\n" +
        	        "                   (\r\n" +
        		    "	                    SELECT filename \r\n" +
		            "		                    , MIN(status) AS status\r\n" +
		            "		                    , count(*) AS c\r\n" +
        		    "	                    FROM\r\n" +
        		    "	                    (\r\n" +
		            "		                    SELECT filename, status, count(*)\r\n" +
		            "		                    FROM\r\n" +
		            "		                    (\r\n" +
        			"			                    SELECT filename, \r\n" +
		       	    "				                    CASE status\r\n" +
                    "                                        WHEN 'OK'\r\n" +
                    "                                            THEN 'WORKING'\r\n" +
                    "                                        WHEN 'Complete'\r\n" +
                    "                                            THEN 'OK'\r\n" +
			        "						                WHEN ''\r\n" +
			        "							                THEN CASE status1\r\n" +
			        "								                WHEN 'OK'\r\n" +
			        "									                THEN 'WORKING'\r\n" +
			        "								                WHEN 'Complete'\r\n" +
			        "									                THEN 'WORKING'\r\n" +
			        "								                WHEN 'NG'\r\n" +
			        "									                THEN 'NG'\r\n" +
			        "								                ELSE status1\r\n" +
			        "								                END\r\n" +
                    "                                        ELSE status\r\n" +
                    "                                        END status\r\n" +
        			"			                    FROM Schedule\r\n" +
        		    "		                    ) a\r\n" +
        		    "		                    GROUP BY filename, status\r\n" +
        	        "	                    )\r\n" +
        	        "	                    GROUP BY filename\r\n" +
        	        "	                    HAVING status = 'OK'\r\n" +
        	        "	                    AND c = 1\r\n" +
                    "                   ) a\r\n" +
                    "                   ON a.filename = s.filename\r\n" +
                    "                   GROUP BY s.filename\r\n" +
                    "                   HAVING maxdate < {0}\r\n" +
                    "                   ", strBeforeDate);

            return sql;
        }

    }
}
