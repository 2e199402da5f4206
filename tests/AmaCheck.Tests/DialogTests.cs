/*
 * These tests drive the product detail, sales performance and settings dialogs against data stored
 * through the ProgramTest helpers. Each test reads the dialogs' private controls by field name and
 * compares the shown rows cell by cell. StoreTwoDays is the shared setup: one product with two
 * sellers, a second product_detail row dated Day(2) and one seller day for S1. It then refreshes
 * the main form before any dialog is built from GlobalData.
 */
using System.Linq;
using System.Windows.Forms;
using AmaCheck.Common;
using AmaCheck.UI;
using Xunit;

namespace AmaCheck.Tests
{
    public class DialogTests : ProgramTest
    {
        /// <summary>
        /// Gives the text of every cell in the row, first column included, because a ListViewItem's
        /// SubItems begins with the item's own text.
        /// </summary>
        private static string[] Row(ListView list, int index)
        {
            return list.Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        private void StoreTwoDays()
        {
            StoreProduct("B00JPTEST01", "ボトル", "jp", Seller("S1", 1, 4), Seller("S2", 0, 6));
            Execute("insert into product_detail (asin, cartCost, reviewNumber, rank, update_date, country) values ('B00JPTEST01', '2100', 2, 250, @p0, 'jp')", Day(2));
            StoreSellerDay("S1", "B00JPTEST01", 10, 2);
            form.RefreshControlData();
        }

        [Fact]
        public void ProductDetailShowsTheProductItsSellersWithDropsAndItsDays()
        {
            StartPaid();
            StoreTwoDays();

            using (DetailForm detail = new DetailForm(GlobalData.amazonProductDic["B00JPTEST01"]))
            {
                Assert.Contains("ASIN: B00JPTEST01", Field<Label>(detail, "label_product").Text);
                ListView sellers = Field<ListView>(detail, "listView_seller");
                Assert.Equal(new[] { "S1", "店S1", "1980", "FBA", "4", "0", "6" }, Row(sellers, 0));
                Assert.Equal(new[] { "S2", "店S2", "1980", "", "6", "0", "0" }, Row(sellers, 1));
                ListView days = Field<ListView>(detail, "listView_daily");
                Assert.Equal(new[] { Day(2), "250", "2100", "1" }, Row(days, 0));
                Assert.Equal(new[] { Day(0), "100", "1980", "1" }, Row(days, 1));
            }
        }

        [Fact]
        public void SalePerformanceListsTheSellersProductsOfTheLatestDayWithDrops()
        {
            StartPaid();
            StoreTwoDays();
            // This second product is sold only by S2, so the S1 list below must still hold exactly
            // one row.
            StoreProduct("B00JPTEST02", "まな板", "jp", Seller("S2", 1, 1));

            using (RecommDetailForm performance = new RecommDetailForm("S1"))
            {
                ListView products = Field<ListView>(performance, "listView_product");
                Assert.Equal(new[] { "1", "B00JPTEST01", "ボトル", "0", "6" }, Row(products, 0));
                Assert.Equal(1, products.Items.Count);
            }
        }

        [Fact]
        public void SettingsAreInForceAtOnceStoredAndReadBackAtTheNextStart()
        {
            StartPaid();
            using (SettingForm settings = new SettingForm())
            {
                Field<NumericUpDown>(settings, "numericUpDown_descBeforeDays").Value = 3;
                Field<NumericUpDown>(settings, "numericUpDown_fetchPeriod").Value = 60;
                Field<CheckBox>(settings, "checkBox_isDownloadImage").Checked = true;
                Field<TextBox>(settings, "textBox_email").Text = "user@example.com";
                // Invokes the OK handler directly, so the new values are applied without the
                // dialog ever being shown.
                Call(settings, "btn_ok_Click", settings, System.EventArgs.Empty);
            }
            Assert.Equal(new object[] { 3, 60, true, "user@example.com" },
                new object[] { GlobalData.descBeforeDays, GlobalData.fetchPeriod, GlobalData.isDownloadImage, GlobalData.user_email });

            // These values are reset so that the next assertion can pass only if constructing
            // MainForm reads the stored settings back. They are the same values the defaults
            // button is expected to restore below.
            GlobalData.descBeforeDays = 7;
            GlobalData.fetchPeriod = 30;
            GlobalData.isDownloadImage = false;
            GlobalData.user_email = "";
            new MainForm().Dispose();
            Assert.Equal(new object[] { 3, 60, true, "user@example.com" },
                new object[] { GlobalData.descBeforeDays, GlobalData.fetchPeriod, GlobalData.isDownloadImage, GlobalData.user_email });

            using (SettingForm settings = new SettingForm())
            {
                // Only the three numeric and check controls are asserted after restoring defaults.
                // The e-mail box is left unchecked.
                Call(settings, "btn_default_Click", settings, System.EventArgs.Empty);
                Assert.Equal(7, Field<NumericUpDown>(settings, "numericUpDown_descBeforeDays").Value);
                Assert.Equal(30, Field<NumericUpDown>(settings, "numericUpDown_fetchPeriod").Value);
                Assert.False(Field<CheckBox>(settings, "checkBox_isDownloadImage").Checked);
            }
        }
    }
}
