/*
 * Pins down the text helpers the scan handling rests on, each checked against an exact literal.
 * They cover pattern extraction, digit and date checks, CSV reading and writing, and reading lines
 * up to a chosen delimiter.
 */
using SCAN.lib;
using Xunit;

namespace SCAN.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Odd-numbered groups are collected from every match. In the tag case, groups 1, 3 and 5
        /// are the part, quantity and back number, while 2 and 4 only wrap them. The third pattern
        /// matches three times and yields one group each time. 12a matches nothing and gives an
        /// empty array.
        /// </summary>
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
            // The empty string fails isDigit. validate reads dates as dd/MM/yyyy, so a month of 31
            // fails.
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
            // The file reader also strips single quotes around a field.
            System.IO.File.WriteAllText(file, "Tanaka,1001,'1234'\r\nSato,1002,\"5678\"\r\n");
            using (CsvReader csv = new CsvReader(file))
            {
                Assert.Equal(new[] { "Tanaka", "1001", "1234" }, csv.ReadRow());
                Assert.Equal(new[] { "Sato", "1002", "5678" }, csv.ReadToEnd()[0]);
                // After ReadToEnd has used up the rest of the file, ReadRow gives null.
                Assert.Null(csv.ReadRow());
            }
            using (CsvReader csv = new CsvReader(new System.Text.StringBuilder("Sato,1002")))
            {
                Assert.Equal("Sato|1002", string.Join("|", csv.ReadRow()));
            }
        }

        [Fact]
        public void Csv_rows_quote_line_breaks_and_lines_end_at_the_delimiter()
        {
            string file = System.IO.Path.GetTempFileName();
            using (CsvReadWrite.CsvWriter csv = new CsvReadWrite.CsvWriter(file))
            {
                csv.NewLine = "\r\n";
                // Fields holding CR or LF are quoted and plain ones are not; the row ends with
                // NewLine.
                csv.WriteRow(new System.Collections.Generic.List<string> { "a\nb", "c\rd", "e" });
            }
            Assert.Equal("\"a\nb\",\"c\rd\",e\r\n", System.IO.File.ReadAllText(file));

            // ReadLine("\r\n") splits only on the whole pair, so a lone CR stays in the line and
            // the last line needs no ending.
            System.IO.File.WriteAllText(file, "a\r\r\nbc");
            using (System.IO.StreamReader reader = new System.IO.StreamReader(file))
            {
                Assert.Equal("a\r", reader.ReadLine("\r\n"));
                Assert.Equal("bc", reader.ReadLine("\r\n"));
            }
        }
    }
}
