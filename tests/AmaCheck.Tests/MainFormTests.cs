/*
 * Drives the main window through its private event handlers after a paid start seeded with three
 * stored products: two in the jp store and one in the us store. Handlers are called by reflection
 * with the sender and event args their controls would pass. Answer handles modal boxes and file
 * dialogs. After each action the tests check the ASIN grid, the product list, the recommended
 * list, the registry or the database. Several tests call RefreshControlData after an action to
 * show that the change reached the database and not just the controls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AmaCheck.Common;
using AmaCheck.Utility;
using BrightIdeasSoftware;
using Microsoft.Win32;
using Xunit;
using Message = AmaCheck.Common.Message;

namespace AmaCheck.Tests
{
    public class MainFormTests : ProgramTest
    {
        private ObjectListView ProductList { get { return Field<ObjectListView>("olvMain"); } }

        /// <summary>
        /// The bottle has an FBA seller (stock 4) and a non-FBA seller (stock 6). The second jp
        /// product has only a non-FBA seller, and the us product shows only after switching store.
        /// The final refresh loads these direct database writes into the controls.
        /// </summary>
        private MainForm StartWithProducts()
        {
            StartPaid();
            StoreProduct("B00JPTEST01", "ボトル", "jp", Seller("S1", 1, 4), Seller("S2", 0, 6));
            StoreProduct("B00JPTEST03", "手ぬぐい", "jp", Seller("S2", 0, 2));
            StoreProduct("B00USTEST01", "Skillet", "us", Seller("U1", 1, 3));
            form.RefreshControlData();
            return form;
        }

        private void ClickAsinCell(int column, int row)
        {
            // Column 1 is the check box and column 7 the restart cell. The args are the ones the
            // grid raises for a click on that cell.
            Click("asinGrid_cellcontent_click", AsinGrid, new DataGridViewCellEventArgs(column, row));
        }

        [Fact]
        public void LoadingFillsTheAsinGridTheProductListAndTheRecommendedList()
        {
            StartWithProducts();

            // Only the two jp products are listed while the jp store is current; the third row is
            // the grid's new-row.
            Assert.Equal(3, AsinGrid.RowCount);
            Assert.Equal(new[] { "B00JPTEST01", "B00JPTEST03" }, new[] { AsinGrid[2, 0].Value, AsinGrid[2, 1].Value });
            ListViewItem bottle = ProductList.Items[0];
            // Sub-item 0 is the row number. Sub-items 3 to 6 read the title, FBA seller count 1,
            // stock 10 = 4 + 6 over both sellers, and the price.
            Assert.Equal(new[] { "1", "B00JPTEST01" }, new[] { bottle.SubItems[0].Text, bottle.SubItems[1].Text });
            Assert.Equal(new[] { "ボトル", "1", "10", "1980" }, Enumerable.Range(3, 4).Select(i => bottle.SubItems[i].Text));
            // The second product's only seller is non-FBA: count 0, stock 2.
            Assert.Equal(new[] { "0", "2" }, new[] { ProductList.Items[1].SubItems[4].Text, ProductList.Items[1].SubItems[5].Text });
            // The recommended list holds the sellers of the jp products only, so U1 is absent.
            Assert.Equal(new[] { "S1", "S2" }, Field<ObjectListView>("olvMain_recom_product").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
        }

        [Fact]
        public void SwitchingStoreStoresTheCountryAndReloadsThatStore()
        {
            StartWithProducts();

            // Setting Checked before calling the handler mirrors a user's click, which toggles the
            // box before the handler runs.
            form.checkBox_us.Checked = true;
            Click("checkBox_us_click");

            // The chosen country is written to the registry value COUNTRY.
            Assert.Equal("us", GlobalData.modifyRegistry.Read("COUNTRY"));
            Assert.False(form.checkBox_jp.Checked);
            Assert.Equal("B00USTEST01", AsinGrid[2, 0].Value);
            Assert.Single(ProductList.Items);
            // A window created now must come up on the us store, with the global store type and
            // product URL base switched, so the choice persists.
            using (MainForm next = new MainForm())
            {
                Assert.True(next.checkBox_us.Checked);
                Assert.Equal(amazon_type.AMAZON_COM, GlobalData.amazonType);
                Assert.StartsWith("http://www.amazon.com/gp/product/", crifanLibAmazon.constAmazonGpProductUrl);
            }
        }

        [Fact]
        public void PeriodEndsAfterFetchPeriodAndRestartBeginsItAgain()
        {
            StartWithProducts();
            // create_date is moved one day past the fetch period, so the bottle's period has ended
            // while the other product is still within its own.
            Execute("update product set create_date = @p0 where asin = 'B00JPTEST01'", Day(GlobalData.fetchPeriod + 1));
            form.RefreshControlData();
            Assert.Equal(Message.MSG_FINISH_ACQUISITION_PERIOD, AsinGrid[8, 0].Value);
            Assert.Equal(Message.MSG_FINISH_ACQUISITION_PERIOD, ProductList.Items[0].SubItems[10].Text);
            Assert.Equal(Message.MSG_NON_FINISH_ACQUISITION_PERIOD, AsinGrid[8, 1].Value);

            // The row is ticked, then its restart cell in column 7 is clicked.
            ClickAsinCell(1, 0);
            Assert.True((bool)AsinGrid[1, 0].Value);
            ClickAsinCell(7, 0);

            // Restarting sets the status back to unfinished, clears the period cell (column 9) and
            // resets both in-memory finished flags.
            Assert.Equal(Message.MSG_NON_FINISH_ACQUISITION_PERIOD, AsinGrid[8, 0].Value);
            Assert.Null(AsinGrid[9, 0].Value);
            Assert.False(GlobalData.amazonProductDic["B00JPTEST01"].isFinished);
            Assert.False(GlobalData.asinInfoList[0].FinishStatus);
            // The database row carries today's date and the unfinished state, so the restart was
            // written through.
            Dictionary<string, AmazonProductInfo> stored = new Dictionary<string, AmazonProductInfo>();
            DBUtility.retrieveProductInfoList(ref stored);
            Assert.Equal(Day(0), stored["B00JPTEST01"].create_date);
            Assert.False(stored["B00JPTEST01"].isFinished);
        }

        [Fact]
        public void RemoveCheckedAsinsDropsThemFromGridListsAndDatabase()
        {
            StartWithProducts();
            // Ticking row 0 marks the bottle for removal.
            ClickAsinCell(1, 0);

            Answer(DialogResult.Yes, () => Click("btn_remove_checked_Click"));

            Assert.Equal(2, AsinGrid.RowCount);
            Assert.Equal("B00JPTEST03", AsinGrid[2, 0].Value);
            Assert.Equal("B00JPTEST03", ProductList.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
            Assert.Equal("B00JPTEST03", GlobalData.asinInfoList.Single().AsinCode);
            Assert.False(GlobalData.amazonProductDic.ContainsKey("B00JPTEST01"));
            // Reloading still gives two rows, so the delete reached the database too.
            form.RefreshControlData();
            Assert.Equal(2, AsinGrid.RowCount);
        }

        [Fact]
        public void RemoveAsinsWithoutFbaSellerKeepsTheOthers()
        {
            StartWithProducts();

            // Nothing is ticked. The second jp product, whose only seller is non-FBA, is removed,
            // and the bottle with its FBA seller S1 stays.
            Answer(DialogResult.Yes, () => Click("btn_remove_no_fba_seller_Click"));

            Assert.Equal(2, AsinGrid.RowCount);
            Assert.Equal("B00JPTEST01", AsinGrid[2, 0].Value);
            Assert.Single(ProductList.Items);
            form.RefreshControlData();
            Assert.Equal("B00JPTEST01", GlobalData.asinInfoList.Single().AsinCode);
        }

        [Fact]
        public void ContextMenuSelectsUnselectsAndChecksSelectedRows()
        {
            StartWithProducts();
            ContextMenuStrip menu = Field<ContextMenuStrip>("contextMenuStrip_select");
            // The menu is shown over the ASIN grid so its handlers act on that grid.
            menu.Show(AsinGrid, new Point(5, 5));
            // Set as a right-click over the grid sets it; Mono's Show(control, point) leaves it unset.
            typeof(ContextMenuStrip).GetField("source_control", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(menu, AsinGrid);

            // Select all ticks the check box of every data row; Unselect all clears them.
            Click("SelectAllToolStripMenuItem_Click", Field<ToolStripMenuItem>("SelectAllToolStripMenuItem"));
            Assert.True((bool)AsinGrid[1, 0].Value && (bool)AsinGrid[1, 1].Value);

            Click("UnselectAllToolStripMenuItem_Click", Field<ToolStripMenuItem>("UnselectAllToolStripMenuItem"));
            Assert.False((bool)AsinGrid[1, 0].Value || (bool)AsinGrid[1, 1].Value);

            // Only a cell in row 1 is selected, so checking the selected items ticks row 1 and
            // leaves row 0 unticked.
            AsinGrid.ClearSelection();
            AsinGrid[3, 1].Selected = true;
            Click("CheckSelecteItemToolStripMenuItem_Click", Field<ToolStripMenuItem>("CheckSelecteItemToolStripMenuItem"));
            Assert.Equal(new object[] { false, true }, new[] { AsinGrid[1, 0].Value, AsinGrid[1, 1].Value });
            menu.Close();
        }

        [Fact]
        public void FiltersNarrowBothListsAndReportTheCount()
        {
            StartWithProducts();

            // Setting Text applies the filter as typing would. The match is a substring of the
            // second product's title, and the status bar reports the counts before and after.
            Field<TextBox>("textBox_filter").Text = "ぬぐ";
            Assert.Equal("B00JPTEST03", ProductList.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
            Assert.StartsWith("Filtered 2 items down to 1 items", Field<ToolStripStatusLabel>("toolStripStatusLabel1").Text);

            // The recommended-list filter matches "s2" to "S2", so case does not matter.
            Field<TextBox>("textBox_filter_recom_goods").Text = "s2";
            Assert.Equal("S2", Field<ObjectListView>("olvMain_recom_product").Items.Cast<ListViewItem>().Single().SubItems[1].Text);

            // Clearing the filter brings back both jp products.
            Field<TextBox>("textBox_filter").Text = "";
            Assert.Equal(2, ProductList.Items.Count);
        }

        [Fact]
        public void CsvExportsAndSellerImportGoThroughTheFileDialogs()
        {
            StartWithProducts();
            string asinCsv = Path.Combine(folder, "asin.csv");
            string recommendCsv = Path.Combine(folder, "recommend.csv");
            string sellerIdCsv = Path.Combine(folder, "sellers.csv");
            string sellerGridCsv = Path.Combine(folder, "seller-grid.csv");

            // Each export opens a save dialog. Answer types the path into its file-name box and
            // presses Save.
            Answer(DialogResult.OK, () => Click("btn_export_csv_Click"), asinCsv);
            Answer(DialogResult.OK, () => Click("btnExportCSV_recom_product_Click"), recommendCsv);
            // The import file holds an ID with a second column, a line of only a comma, and a bare
            // ID. The text box ends with just the two IDs.
            File.WriteAllLines(sellerIdCsv, new[] { "A1JPSELLER01,東京", ",", "A3JPSELLER03" });
            Answer(DialogResult.OK, () => Click("btn_in_seller_csv_Click"), sellerIdCsv);
            // This title contains a comma, so the export must quote it, as the last assertion
            // checks.
            Field<DataGridView>("dataGridView_seller").Rows.Add("1", false, "B00JPTEST02", "まな板, L", "7", "2980", "8421位");
            Answer(DialogResult.OK, () => Click("btn_out_seller_asin_csv_Click"), sellerGridCsv);

            string[] asinLines = File.ReadAllLines(asinCsv);
            // The header plus one line per jp product. The bottle's line starts with its ID, ASIN,
            // title, and the price and rank StoreProduct stored.
            Assert.Equal("ID,ASIN,商品名,カート価格,ランキング,登録日,取得再開,取得状況,取得期間", asinLines[0]);
            Assert.StartsWith("1,B00JPTEST01,ボトル,1980,100,", asinLines[1]);
            Assert.Equal(3, asinLines.Length);
            Assert.Equal("ID,Seller ID,店名,セラー評価,ASIN,商品名,在庫数,カート価格,減少1,減少2,更新日", File.ReadAllLines(recommendCsv)[0]);
            Assert.Equal("A1JPSELLER01\r\nA3JPSELLER03\r\n", Field<TextBox>("textBoxSeller").Text);
            Assert.Equal("1,B00JPTEST02,\"まな板, L\",7,2980,8421位", File.ReadAllLines(sellerGridCsv)[1]);
        }

        [Fact]
        public void RightClickOnTheRecommendedListTakesTheProductOrTheSeller()
        {
            StartWithProducts();
            // The recommended tab is selected first, and row 0, the bottle's S1 offer, is
            // selected.
            Field<TabControl>("tabControl").SelectedTab = Field<TabPage>("tabPage_recommend");
            ObjectListView recommended = Field<ObjectListView>("olvMain_recom_product");
            recommended.Items[0].Selected = true;

            // ColumnIndex -1 takes the product: the selected row's ASIN is kept and no seller ID
            // is set.
            Click("olvMainRecommend_rclick", recommended, new CellRightClickEventArgs { ColumnIndex = -1 });
            Assert.Equal("B00JPTEST01", Field<string>("recommend_asin"));
            Assert.Null(Field<string>("recommend_sellerID"));
            // The handler leaves its context menu open; it is closed here so it does not outlive
            // the test.
            Field<ContextMenuStrip>("contextMenuStrip_recom_product").Close();

            // Column 1 is the seller ID column, so this click records S1 from the selected row.
            Click("olvMainRecommend_rclick", recommended, new CellRightClickEventArgs { ColumnIndex = 1 });
            Assert.Equal("S1", Field<string>("recommend_sellerID"));
            Field<ContextMenuStrip>("contextMenuStrip_recom_seller").Close();
        }

        [Fact]
        public void ClosingHidesToTheTrayAndDoubleClickRestores()
        {
            StartWithProducts();

            // Closing does not dispose the window but hides it, and the tray icon's double click
            // shows it again.
            form.Close();
            Assert.False(form.Visible);
            Click("notifyIcon_DoubleClick", Field<NotifyIcon>("notifyIcon"), new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            Assert.True(form.Visible);
        }
    }
}
