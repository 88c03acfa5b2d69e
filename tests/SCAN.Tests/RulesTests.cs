using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Office;
using SCAN.lib;
using Xunit;

namespace SCAN.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RulesTests
    {
        [Theory]
        [InlineData("05/03/2024", @"(\d{1,2})([-/](\d{1,2})([-/](\d{1,4}))).*", new[] { "05", "03", "2024" })]
        [InlineData("ABC12345-678 10 B01", "[a-zA-Z0-9]{1,3}([a-zA-Z0-9\\-]+)(\\s+(\\d+)(\\s+([a-zA-Z0-9\\-]+)))", new[] { "12345-678", "10", "B01" })]
        [InlineData("CUST-1 5 123", @"([a-zA-Z0-9\-\._]+)(\s+|$)", new[] { "CUST-1", "5", "123" })]
        [InlineData("12a", @"^(\d+)$", new string[0])]
        public void RegexPattern_gives_the_odd_groups_of_every_match(string input, string pattern, string[] expected)
        {
            Assert.Equal(expected, Utils.regexPattern(input, pattern));
        }

        [Fact]
        public void Digits_and_dates()
        {
            Assert.True(Utils.isDigit("0123"));
            Assert.False(Utils.isDigit(""));
            Assert.False(Utils.isDigit("1a"));
            Assert.True(DateTimeUtils.validate("31/12/2024"));
            Assert.False(DateTimeUtils.validate("12/31/2024"));
        }

        [Fact]
        public void Csv_lines_keep_quoted_commas_and_escaped_quotes()
        {
            Assert.Equal(new[] { "a", "b,c", "say \"hi\"" }, CsvParser.Parse("a,\"b,c\",\"say \"\"hi\"\"\""));
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, "Tanaka,1001,'1234'\r\nSato,1002,\"5678\"\r\n");
            using (CsvReader csv = new CsvReader(file))
            {
                Assert.Equal(new[] { "Tanaka", "1001", "1234" }, csv.ReadRow());
                Assert.Equal(new[] { "Sato", "1002", "5678" }, csv.ReadToEnd()[0]);
                Assert.Null(csv.ReadRow());
            }
        }

        [Fact]
        public void TSql_is_turned_into_SQLite()
        {
            Assert.Equal("INSERT INTO t (a) SELECT b FROM s WHERE c = 'x' LIMIT 1 RETURNING ID",
                TdsServer.Translate("INSERT INTO t (a) output INSERTED.ID SELECT TOP 1 b FROM s WHERE c = 'x'"));
            Assert.Equal("UPDATE t SET a='' WHERE id IN (SELECT id FROM t ORDER BY id DESC LIMIT 1)",
                TdsServer.Translate("UPDATE t SET a='' WHERE id IN (SELECT TOP 1 id FROM t ORDER BY id DESC)"));
            Assert.Equal("SELECT a FROM t WHERE b=')'", TdsServer.Translate("SELECT a FROM t WHERE b=')'"));
        }

        [Fact]
        public void SQL_Server_stand_in_answers_SqlClient_with_typed_rows()
        {
            Session.Login();
            MsSql db = MsSql.getInstance();

            Assert.Equal(1, db.insert("INSERT INTO slip_serial (cust_no, delivery_date, create_user_id) output INSERTED.serial_no VALUES ('CUST-1', '240305', '1001')"));
            Assert.Equal(0, db.insert("INSERT INTO display_main (cust_code) output INSERTED.ID SELECT TOP 1 cust_code FROM item_master WHERE back_no = 'none'"));
            Assert.Equal(3, db.execute("UPDATE item_master SET img_path = ''"));

            DataTable table = new DataTable();
            db.query("SELECT packing_size, parts_name, serial_no * 1.5 FROM item_master, slip_serial WHERE cust_pn = 'CUST-2'", ref table);
            Assert.Equal(new object[] { 5, "COVER", 1.5 }, table.Rows[0].ItemArray);

            Assert.Throws<SqlException>(() => db.execute("SELECT nothing FROM nowhere"));
        }
    }
}
