/*
 * Checks two sets of rules without fetching. First, the CSV writer and reader round-trip fields
 * that need quoting. Second, the sort-compare handlers of both grids order cells by their numeric
 * meaning rather than as text. Each sort check builds DataGridViewSortCompareEventArgs for one
 * column, calls the handler by reflection and reads SortResult back.
 */
using System.IO;
using System.Windows.Forms;
using AmaCheck.Utility.CSVUtility;
using Xunit;

namespace AmaCheck.Tests
{
    public class RuleTests : ProgramTest
    {
        [Fact]
        public void CsvQuotesCommasQuotesAndLineBreaksAndReadsThemBack()
        {
            string path = Path.Combine(folder, "round.csv");
            // The row mixes a comma, embedded quotes, a line break and an empty field; each must
            // come back unchanged.
            CsvFileWriter writer = new CsvFileWriter(path);
            writer.WriteRow(new CsvRow { "plain", "a,b", "say \"hi\"", "two\r\nlines", "" });
            writer.WriteRow(new CsvRow { "next" });
            writer.Close();

            CsvFileReader reader = new CsvFileReader(path);
            CsvRow row = new CsvRow();
            Assert.True(reader.ReadRow(row));
            Assert.Equal(new[] { "plain", "a,b", "say \"hi\"", "two\r\nlines", "" }, row);
            Assert.True(reader.ReadRow(row));
            Assert.Equal(new[] { "next" }, row);
            // ReadRow returns false once the file is exhausted.
            Assert.False(reader.ReadRow(row));
            reader.Close();
        }

        private int Compare(string handler, int column, object value1, object value2)
        {
            // The handler name picks the grid whose column the args refer to.
            DataGridView grid = Field<DataGridView>(handler == "SellerProductGrid_compare" ? "dataGridView_seller" : "dataGrid_asin");
            DataGridViewSortCompareEventArgs args = new DataGridViewSortCompareEventArgs(grid.Columns[column], value1, value2, 0, 1);
            Click(handler, grid, args);
            // Handled must be true: the handler decided the order instead of leaving the grid's
            // default text comparison.
            Assert.True(args.Handled);
            return args.SortResult;
        }

        [Fact]
        public void GridsSortRanksCountsRangesAndNumbersByValue()
        {
            StartProgram();

            // Rank and count texts compare by their numbers: 1532 before 40211, and 12 after 3
            // even though "1" sorts before "3" as text.
            Assert.True(Compare("SellerProductGrid_compare", 6, "1532位", "40211位") < 0);
            Assert.True(Compare("SellerProductGrid_compare", 4, "12件", "3件") > 0);
            // A range compares above a plain number, names compare ignoring case, and text that is
            // not a number sorts before a number.
            Assert.True(Compare("SellerProductGrid_compare", 5, "100-200", "50") > 0);
            Assert.True(Compare("SellerProductGrid_compare", 5, "980", "1200") < 0);
            Assert.True(Compare("SellerProductGrid_compare", 3, "apple", "Banana") < 0);
            Assert.True(Compare("SellerProductGrid_compare", 5, "n/a", "980") < 0);
            Assert.True(Compare("asinDatagrid_sort_compare", 5, "980", "1200") < 0);
            // In the ASIN grid, IDs compare numerically (10 above 9), empty cells sort first, and
            // ASINs compare as text.
            Assert.True(Compare("asinDatagrid_sort_compare", 0, "10", "9") > 0);
            Assert.True(Compare("asinDatagrid_sort_compare", 4, null, "1980") < 0);
            Assert.True(Compare("asinDatagrid_sort_compare", 2, "B00B", "B00A") > 0);
            Assert.True(Compare("asinDatagrid_sort_compare", 9, null, "30") < 0);
        }
    }
}
