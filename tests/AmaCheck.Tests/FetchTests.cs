/*
 * Exercises fetching through the main window. Each test registers ASINs, ticks them in the ASIN
 * grid and calls the fetch handlers by reflection, then reads the grid, the product list and the
 * recommended list back. Every test begins with StartPaid, so the window's controls are enabled
 * before any handler runs. Answer handles confirmation boxes. Long full or seller fetches are
 * ended by a WinForms Timer that calls the stop handler. The remaining tests call the scraping,
 * conversion and database helpers directly to check seller merging, stock sums and decrease
 * arithmetic.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AmaCheck.Common;
using AmaCheck.Core;
using AmaCheck.Utility;
using BrightIdeasSoftware;
using Xunit;
using Message = AmaCheck.Common.Message;

namespace AmaCheck.Tests
{
    public class FetchTests : ProgramTest
    {
        private DataGridView SellerGrid { get { return Field<DataGridView>("dataGridView_seller"); } }

        /// <summary>Registers the ASINs as the seller tab's "add to ASIN list" does, and loads them.</summary>
        private void Register(params string[] asins)
        {
            // Each ASIN is stored as a jp product with a 30-day fetch period. RefreshControlData
            // then reloads the grid and lists from the database, so the rows exist before a test
            // ticks them.
            DBUtility.upgradeProduct(asins.Select(a => new AmazonProductInfo { asin = a, country = "jp", fetch_period = 30 }).ToList());
            form.RefreshControlData();
        }

        private ListViewItem ProductRow(string asin)
        {
            // Finds the product-list row whose sub-item 1 holds the ASIN. Single throws when the
            // ASIN is missing or listed twice, so a duplicate row fails the test too.
            return Field<ObjectListView>("olvMain").Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == asin);
        }

        private void FetchChecked()
        {
            // RowCount - 1 skips the grid's new-row placeholder, which the row counts in these
            // tests include; column 1 is the check box.
            for (int i = 0; i < AsinGrid.RowCount - 1; i++)
                AsinGrid[1, i].Value = true;
            // The fetch handler asks for confirmation first, and Answer presses Yes so the call
            // runs through without input.
            Answer(DialogResult.Yes, () => Click("btn_catchSelectedAsin_Click"));
        }

        [Fact]
        public void FetchingCheckedAsinsFillsTheGridTheProductListAndTheRecommendedList()
        {
            StartPaid();
            // Three ASINs are registered: one that fetches fully, one the test expects to have no
            // sellers, and one the server data cannot supply.
            Register("B00JPTEST01", "B00JPTEST03", "B00NOTSOLD9");

            FetchChecked();

            // Row 0 gets its title, price and rank from the server's data file, and its status
            // cell (column 8) shows the finished message.
            Assert.Equal(new object[] { "ステンレス 保温ボトル 500ml", "1980", "1532", Message.MSG_FINISH_FETCH },
                new[] { AsinGrid[3, 0].Value, AsinGrid[4, 0].Value, AsinGrid[5, 0].Value, AsinGrid[8, 0].Value });
            // Sub-items 4, 5 and 10 hold the FBA seller count, the stock total and the status.
            Assert.Equal(new[] { "2", "20", Message.MSG_FINISH_FETCH }, new[] { 4, 5, 10 }.Select(i => ProductRow("B00JPTEST01").SubItems[i].Text));
            // The no-seller and failed ASINs end with different status texts in the same sub-item.
            Assert.Equal(Message.MSG_NO_HAVE_SELLER, ProductRow("B00JPTEST03").SubItems[10].Text);
            Assert.Equal(Message.MSG_FAIL_FETCH, ProductRow("B00NOTSOLD9").SubItems[10].Text);
            // Sub-item 1 of the recommended list holds the seller ID, one row per seller found by
            // the fetch.
            Assert.Equal(new[] { "A1JPSELLER01", "A2JPSELLER02", "A3JPSELLER03" },
                Field<ObjectListView>("olvMain_recom_product").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            // The button is enabled again by the time Click returns.
            Assert.True(Field<Button>("btn_catchSelectedAsin").Enabled);
        }

        [Fact]
        public void NewAsinCountsOnlyFbaOffersAndPageWithoutTitleFallsBackToTheProductApi()
        {
            StartPaid();
            AmazonProductInfo product;
            // Called directly, without the window. Per the test name, this ASIN's page lacks a
            // title, so the values asserted next come through the fallback path.
            Assert.True(new ScrapeAmazon().checkAndExtractForSingleProduct(new SearchAsin { asin = "B00JPTEST04", country = "jp" }, out product));
            Assert.Equal(new[] { "LED デスクライト 調光式", "3480" }, new[] { product.title, product.cartCost });

            // S1 is an FBA seller with stock 4 and S2 a non-FBA seller with stock 6.
            StoreProduct("B00JPTEST01", "ボトル", "jp", Seller("S1", 1, 4), Seller("S2", 0, 6));
            AmazonProductInfo fetched = new AmazonProductInfo { asin = "B00JPTEST01", country = "jp", title = "ボトル" };
            // The ref arguments let the converter update the shared GlobalData list and dictionary
            // in place.
            DataTypeConverter.UpdateGlobalProductInfoList(ref fetched, ref GlobalData.productInfoList, ref GlobalData.productInfoDic);
            // FbaCount 1 and InvAmt 4: only S1's stock counts here. The product list instead shows
            // 10 (4 + 6) for the same sellers.
            Assert.Equal(new[] { "1", "4" }, new[] { GlobalData.productInfoDic["B00JPTEST01"].FbaCount, GlobalData.productInfoDic["B00JPTEST01"].InvAmt });
        }

        [Fact]
        public void FullFetchRunsUntilStoppedThenClearsTheMarks()
        {
            StartPaid();
            Register("B00JPTEST01", "B00JPTEST02");
            // The timer ticks on the UI thread and only while the start handler, blocking inside
            // Click, pumps messages. The 100 ms interval just sets how often the grid is polled.
            Timer stopper = new Timer { Interval = 100 };
            stopper.Tick += (s, e) =>
            {
                // Waits until both rows show the finished status, so each ASIN has been fetched at
                // least once before the stop.
                if (AsinGrid[8, 0].Value.Equals(Message.MSG_FINISH_FETCH) && AsinGrid[8, 1].Value.Equals(Message.MSG_FINISH_FETCH))
                {
                    stopper.Stop();
                    // While the full fetch runs, its start menu item stays disabled.
                    Assert.False(Field<ToolStripMenuItem>("statCatchInvToolStripMenuItem").Enabled);
                    Click("stopCatchInvToolStripMenuItem_Click");
                }
            };

            // The timer starts inside Answer, so the confirmation box is answered and the grid is
            // polled during the same blocking call.
            Answer(DialogResult.Yes, () =>
            {
                stopper.Start();
                Click("statCatchInvToolStripMenuItem_Click");
            });

            // After the stop, the finished flag is set, the start item is enabled again and no
            // product keeps the unfinished-period status.
            Assert.True(GlobalData.isFinished_catch_all_asin);
            Assert.True(Field<ToolStripMenuItem>("statCatchInvToolStripMenuItem").Enabled);
            Assert.DoesNotContain(GlobalData.productInfoList, p => p.Status == Message.MSG_NON_FINISH_ACQUISITION_PERIOD);
            Assert.Equal("2980", AsinGrid[4, 1].Value);

            // The day's pass with no ASIN left starts no worker and waits for the stop.
            GlobalData.isFinished_catch_all_asin = false;
            // With an empty ASIN list, Start_catch_all returns only after Cancel, so the cancel is
            // scheduled on a timer before the blocking call.
            stopper = new Timer { Interval = 100 };
            stopper.Tick += (s, e) => { stopper.Stop(); GlobalData.catchPool.Cancel(); };
            stopper.Start();
            GlobalData.catchPool.Start_catch_all(Field<ObjectListView>("olvMain"), Field<ObjectListView>("olvMain_recom_product"), AsinGrid, new List<ASINInfo>());
            Assert.True(GlobalData.isFinished_catch_all_asin);
        }

        [Fact]
        public void LowerStockTodayShowsInBothDrops()
        {
            StartPaid();
            Register("B00JPTEST01");
            // Each pair is {days ago, stock}: 20 three days ago, 9 two days ago, 15 yesterday, all
            // for seller A1JPSELLER01.
            foreach (int[] day in new[] { new[] { 3, 20 }, new[] { 2, 9 }, new[] { 1, 15 } })
            {
                StoreSellerDay("A1JPSELLER01", "B00JPTEST01", day[1], day[0]);
            }

            FetchChecked();

            // Sub-items 7 and 8 are the two decrease figures. The 14 equals the 11 lost from 20 to
            // 9 plus the 3 of the first figure.
            Assert.Equal(new[] { "3", "14" }, new[] { 7, 8 }.Select(i => ProductRow("B00JPTEST01").SubItems[i].Text));
        }

        [Fact]
        public void SellerAsinsFillTheSellerGridAndCheckedOnesJoinTheAsinList()
        {
            StartPaid();
            Register("B00JPTEST02");
            // Two seller IDs, one per line, are read by the seller fetch from this text box.
            Field<TextBox>("textBoxSeller").Text = "A1JPSELLER01\r\nA3JPSELLER03";

            Answer(DialogResult.Yes, () => Click("btn_extractAsin_start_Click"));

            // Four rows: the three distinct ASINs of the two sellers plus the grid's new-row.
            Assert.Equal(4, SellerGrid.RowCount);
            // Seller-grid columns 2 to 6 hold the ASIN, title, a count, price and rank text with
            // its suffix.
            Assert.Equal(new object[] { "B00JPTEST01", "ステンレス 保温ボトル 500ml", "12", "1980", "1532位" }, Enumerable.Range(2, 5).Select(i => SellerGrid[i, 0].Value));
            // sellerProductList is keyed by ASIN, so an ASIN sold by both sellers appears once.
            Assert.Equal(new[] { "B00JPTEST01", "B00JPTEST02", "B00JPTEST03" }, GlobalData.sellerProductList.Keys.OrderBy(k => k));
            // Rows 0 and 1 are ticked. B00JPTEST02 is already in the ASIN list, so only
            // B00JPTEST01 is appended after it.
            SellerGrid[1, 0].Value = true;
            SellerGrid[1, 1].Value = true;

            Answer(DialogResult.Yes, () => Click("btn_add_to_asinList_Click"));

            Assert.Equal(new[] { "B00JPTEST02", "B00JPTEST01" }, GlobalData.asinInfoList.Select(a => a.AsinCode));
            Assert.Equal(3, AsinGrid.RowCount);
            // Rows added to the ASIN list leave the seller grid, so the remaining ASIN moves to
            // row 0.
            Assert.Equal("B00JPTEST03", SellerGrid[2, 0].Value);
            SellerGrid[1, 0].Value = true;
            // Removing the checked row clears it from the seller grid only. Reloading from the
            // database still gives two ASIN-list entries.
            Answer(DialogResult.Yes, () => Click("btn_remove_seller_checkedAsin_Click"));
            Assert.Equal(1, SellerGrid.RowCount);
            form.RefreshControlData();
            Assert.Equal(2, GlobalData.asinInfoList.Count);
        }

        [Fact]
        public void StopEndsTheSellerFetchBeforeItsLastSeller()
        {
            StartPaid();
            // Thirty unknown seller IDs come before the one known seller, so the fetch is still
            // busy when the 500 ms timer calls stop.
            Field<TextBox>("textBoxSeller").Text = string.Join("\r\n", Enumerable.Repeat("UNKNOWNSELLER", 30)) + "\r\nA1JPSELLER01";
            Timer stopper = new Timer { Interval = 500 };
            stopper.Tick += (s, e) =>
            {
                stopper.Stop();
                Click("btn_stop_seller_product_asin_Click");
            };

            Answer(DialogResult.Yes, () =>
            {
                stopper.Start();
                Click("btn_extractAsin_start_Click");
            });

            // The seller-fetch flag is expected to read 2 after a stop, and the worker is no
            // longer alive.
            Assert.Equal(2, GlobalData.isCatchAsinFromSeller);
            Assert.False(GlobalData.sellerProductCatch.isAlive());
            // Only the new-row remains: the known last seller's ASINs were never added.
            Assert.Equal(1, SellerGrid.RowCount);
            Assert.True(Field<Button>("btn_extractAsin_start").Enabled);
        }

        [Fact]
        public void SellersWithTheSameIdAreMergedBySummingStock()
        {
            StartPaid();
            // S1 appears twice, with stock 4 and 5.
            AmazonProductInfo product = new AmazonProductInfo { asin = "A", sellerInfo = new List<crifanLibAmazon.productSellerInfo> { Seller("S1", 1, 4), Seller("S2", 0, 6), Seller("S1", 1, 5) } };
            object[] args = { product, null };
            // RefineAmazonProductInfo is private, so it is invoked by reflection. args[1] is its
            // out parameter, which Invoke writes back into the array.
            typeof(CatchUtility).GetMethod("RefineAmazonProductInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new CatchUtility(null, null, null, null), args);

            List<crifanLibAmazon.productSellerInfo> merged = ((AmazonProductInfo)args[1]).sellerInfo;
            // The two S1 entries collapse into the first position with stock 4 + 5 = 9, and S2
            // stays second.
            Assert.Equal(new[] { "S1", "S2" }, merged.Select(s => s.id));
            Assert.Equal(9, merged[0].inv);

            string fbaCount = "0", inventory = "0";
            // S1 (FBA, 9) and S2 (non-FBA, 6) give an FBA count of 1 and an inventory of 15 = 9 +
            // 6.
            DataTypeConverter.getFbaCountAndInventory((AmazonProductInfo)args[1], ref fbaCount, ref inventory);
            Assert.Equal(new[] { "1", "15" }, new[] { fbaCount, inventory });
        }

        [Fact]
        public void SellerDecreaseWalkBanksEachFallingRun()
        {
            StartPaid();
            // newestFirst[i] is the stock i days ago: 5 today, 8 yesterday, down to 6 four days
            // ago.
            int[] newestFirst = { 5, 8, 10, 3, 6 };
            for (int i = 0; i < newestFirst.Length; i++)
            {
                StoreSellerDay("S1", "A", newestFirst[i], i);
            }

            // From oldest to newest the stock reads 6, 3, 10, 8, 5. Its falls of 3, 2 and 3 total
            // the 8 expected over ten days, and the rise from 3 to 10 adds nothing.
            Assert.Equal(8, DBUtility.retrieveSellerDecreaseInfo("A", "jp", Day(10), "S1"));
            string dec1 = "", dec2 = "";
            // Both decrease figures come back as strings through the ref parameters.
            DBUtility.retrieveProductDecreaseInfo("A", "S1", "jp", ref dec1, ref dec2);
            Assert.Equal(new[] { "3", "8" }, new[] { dec1, dec2 });
        }
    }
}
