/*
 * Main window for a tool that keeps a list of product ASINs for one Amazon store, either .co.jp or
 * .com. It fetches data for those ASINs in the background and shows the results in an ASIN grid, a
 * product list and a recommended-seller product list. Most state lives in GlobalData:
 * RefreshControlData rebuilds the product dictionary and the lists derived from it out of the
 * database, and removals and additions update the database, those lists and the grid together.
 * Actions that start a fetch or remove ASINs first call cancelCatchThread, which offers to stop a
 * running catch pool and aborts the action if the user declines. A seller tab collects product
 * ASINs for seller IDs, and checked ones can be moved into the ASIN list. Grids and lists export
 * to CSV, and closing the window only hides it to the tray.
 */
using BrightIdeasSoftware;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using AmaCheck.Utility.CSVUtility;
using AmaCheck.Common;
using AmaCheck.Utility;
using AmaCheck.UI;
using Newtonsoft.Json.Linq;

namespace AmaCheck
{
    public partial class MainForm : Form
    {
        public bool done = false;
        /// <summary>
        /// Only the ASIN grid update goes through this instance; the list-view updates below are
        /// static calls on UpdateControls.
        /// </summary>
        private UpdateControls updateControlsHandler = new UpdateControls();

        /// <summary>
        /// Opens on the store saved as COUNTRY, Japan when none is saved, with the stored settings.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Any stored value other than "us", not just a missing one, selects the Japanese
            // store.
            if (GlobalData.modifyRegistry.Read("COUNTRY") == "us")
            {
                checkBox_us.Checked = true;
                GlobalData.amazonType = Common.amazon_type.AMAZON_COM;
                crifanLibAmazon.constAmazonDomainUrl = "http://www.amazon.com";
            }
            else
            {
                checkBox_jp.Checked = true;
                GlobalData.amazonType = Common.amazon_type.AMAZON_CO_JP;
                crifanLibAmazon.constAmazonDomainUrl = "http://www.amazon.co.jp";
            }
            // Called after the domain is set, so anything it builds from constAmazonDomainUrl
            // follows the chosen store.
            crifanLibAmazon.RefreshURL();
            SettingForm.ReadSettings();
        }

        /// <summary>
        /// Clears the shared lists and the views, then loads the current store's products into the
        /// ASIN grid, the product list and the recommended list.
        /// </summary>
        public void RefreshControlData()
        {
            // Clearing first lets the append calls below start from empty lists instead of adding
            // to the previous contents.
            GlobalData.ClearGlobaData();
            dataGrid_asin.Rows.Clear();
            dataGridView_seller.Rows.Clear();

            DBUtility.retrieveProductInfoList(ref GlobalData.amazonProductDic);
            // The product list and productInfoDic are both built from the dictionary just read, so
            // this must follow the database read.
            DataTypeConverter.appendProductInfo(GlobalData.amazonProductDic, ref GlobalData.productInfoList, ref GlobalData.productInfoDic);
            DataTypeConverter.appendAsinInfo(GlobalData.amazonProductDic, ref GlobalData.asinInfoList);
            updateControlsHandler.UpdateAsinListView(dataGrid_asin, GlobalData.asinInfoList);
            UpdateControls.UpdateProductListView_changeData(olvMain, GlobalData.productInfoList);

            DBUtility.retrieveRecommendProductInfoList(ref GlobalData.recommendSellerProductList);
            // Needs productInfoDic from the step above and the current store type to build the
            // rows shown in the recommended list.
            DataTypeConverter.GetRecommendProductList_UI(GlobalData.recommendSellerProductList, GlobalData.productInfoDic, ref GlobalData.remcomendSellerProduct_UI_List, GlobalData.amazonType);
            UpdateControls.UpdateRecommendProductListView(olvMain_recom_product, GlobalData.remcomendSellerProduct_UI_List);
        }

        /// <summary>
        /// Undoes DisableAllControl and then reloads every view from the database.
        /// </summary>
        public void InitializeControlData()
        {
            tabControl.Enabled = true;
            fetchToolStripMenuItem.Enabled = true;
            RefreshControlData();
        }

        /// <summary>
        /// Disables the lists and the fetch; settings, payment and help stay usable.
        /// </summary>
        public void DisableAllControl()
        {
            tabControl.Enabled = false;
            fetchToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Writes the given list view to a CSV file chosen by the user, leaving out the column
        /// headed "画像" from both the header and the data rows.
        /// </summary>
        private void ExportCSV(ObjectListView olvMain)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "CSV Files|*.csv";
            saveFileDialog1.Title = "Select a CSV File";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                CsvFileWriter writer = new CsvFileWriter(saveFileDialog1.FileName);
                CsvRow header = new CsvRow();
                for (int i = 0; i < olvMain.Columns.Count; i++)
                {
                    // Skipping by header text in both loops keeps each data field under its own
                    // header.
                    if (olvMain.Columns[i].Text == "画像")
                    {
                        continue;
                    }
                    header.Add(olvMain.Columns[i].Text);
                }
                writer.WriteRow(header);

                // Rows come from Items, the rows currently displayed, so an active text filter
                // narrows what is exported.
                for (int i = 0; i < olvMain.Items.Count; i++)
                {
                    ListViewItem row1 = olvMain.Items[i];
                    CsvRow row = new CsvRow();
                    for (int j = 0; j < olvMain.Columns.Count; j++)
                    {
                        if (olvMain.Columns[j].Text == "画像")
                        {
                            continue;
                        }
                        // SubItems is indexed by the column's own position, so a skipped column
                        // simply drops out of the row.
                        row.Add(row1.SubItems[j].Text);
                    }
                    writer.WriteRow(row);
                }
                writer.Close();
            }
        }

        /// <summary>
        /// Starts fetching every ASIN in the list after the user confirms.
        /// </summary>
        private void statCatchInvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_START_AMAZON_FETCH, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                // Stops here if a fetch is already running and the user chose not to cancel it.
                if (false == cancelCatchThread())
                {
                    return;
                }
                // With no ASINs there is nothing to fetch, and the menu item stays enabled.
                if (GlobalData.asinInfoList == null || GlobalData.asinInfoList.Count == 0)
                    return;

                // The start item stays disabled until a stop or a cancel in cancelCatchThread
                // re-enables it.
                statCatchInvToolStripMenuItem.Enabled = false;
                // Reset before starting so the flag only turns true for this run.
                GlobalData.isFinished_catch_all_asin = false;
                GlobalData.catchPool.Start_catch_all(olvMain, olvMain_recom_product, dataGrid_asin, GlobalData.asinInfoList);
            }
        }

        /// <summary>
        /// Marks the first product with this ASIN as waiting for acquisition, then redraws the
        /// whole product list.
        /// </summary>
        public void UPdateProductListViewStatus(string asin)
        {
            for (int i = 0; i < GlobalData.productInfoList.Count; ++i)
            {
                if (asin == GlobalData.productInfoList[i].AsinCode)
                {
                    GlobalData.productInfoList[i].Status = Common.Message.MSG_NON_FINISH_ACQUISITION_PERIOD;
                    break;
                }
            }
            UpdateControls.UpdateProductListView_changeData(olvMain, GlobalData.productInfoList);
        }

        private void checkAsinGridCell(int idx)
        {
        }

        /// <summary>
        /// Column 1 is the check box, column 2 the ASIN and column 7 the cell that restarts an
        /// ASIN's acquisition period.
        /// </summary>
        private void asinGrid_cellcontent_click(object sender, DataGridViewCellEventArgs e)
        {
            // The upper bound leaves out the last grid row, as every grid loop in this form does,
            // which on a grid that allows added rows is the empty new row.
            if (e.RowIndex > -1 && e.RowIndex < this.dataGrid_asin.RowCount - 1)
            {
                if (e.ColumnIndex == 1)
                {
                    // Toggles by hand: the cell value is flipped on each content click instead of
                    // waiting for the grid to commit the edit.
                    bool isCheck = (bool)(this.dataGrid_asin.Rows[e.RowIndex].Cells[1].Value);
                    this.dataGrid_asin.Rows[e.RowIndex].Cells[1].Value = !isCheck;
                }
                else if (e.ColumnIndex == 7)
                {
                    // Restarting sets the creation date to today, formatted year/month/day, in the
                    // database and in the dictionary, and marks the product unfinished.
                    string asin = this.dataGrid_asin.Rows[e.RowIndex].Cells[2].Value.ToString();
                    string create_date = System.DateTime.Now.ToString("yyyy/MM/dd");

                    Utility.DBUtility.updateProductInfoCreateDate(asin);
                    GlobalData.amazonProductDic[asin].create_date = create_date;
                    GlobalData.amazonProductDic[asin].isFinished = false;

                    // The matching ASIN entry is marked unfinished too, so the shared list agrees
                    // with the dictionary; only the first match is changed.
                    for (int i = 0; i < GlobalData.asinInfoList.Count; ++i)
                    {
                        if (asin == GlobalData.asinInfoList[i].AsinCode)
                        {
                            GlobalData.asinInfoList[i].FinishStatus = false;
                            break;
                        }
                    }

                    // Finds the grid row for this ASIN again by scanning column 2, since the
                    // clicked row index is not reused here.
                    for (int i = 0; i < this.dataGrid_asin.RowCount - 1; i++)
                    {
                        string check_asin = this.dataGrid_asin[2, i].Value.ToString();
                        if (asin == check_asin)
                        {
                            // Column 9 is replaced with a plain text cell, and column 8 shows the
                            // waiting-for-acquisition status.
                            this.dataGrid_asin[9, i] = new DataGridViewTextBoxCell();
                            this.dataGrid_asin[8, i].Value = Common.Message.MSG_NON_FINISH_ACQUISITION_PERIOD;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels any running fetch once the form has closed.
        /// </summary>
        private void MainForm_closed(object sender, FormClosedEventArgs e)
        {
            GlobalData.catchPool.Cancel();
        }

        /// <summary>
        /// Filters the product list on every keystroke, using a contains match.
        /// </summary>
        private void textFilter_textChanged(object sender, EventArgs e)
        {
            TimedFilter(olvMain, this.textBox_filter.Text);
        }

        private void TimedFilter(ObjectListView olv, string txt)
        {
            this.TimedFilter(olv, txt, 0);
        }
        /// <summary>
        /// matchKind 0 matches text anywhere, 1 matches a prefix and 2 treats the text as a regular
        /// expression; an empty text or any other kind leaves the filter null, which removes
        /// filtering and highlighting.
        /// </summary>
        private void TimedFilter(ObjectListView olv, string txt, int matchKind)
        {
            BrightIdeasSoftware.TextMatchFilter filter = null;
            if (!String.IsNullOrEmpty(txt))
            {
                switch (matchKind)
                {
                    case 0:
                        filter = TextMatchFilter.Contains(olv, txt);
                        break;
                    case 1:
                        filter = TextMatchFilter.Prefix(olv, txt);
                        break;
                    case 2:
                        filter = TextMatchFilter.Regex(olv, txt);
                        break;
                }
            }

            // Text highlighting requires at least a default renderer
            if (filter == null)
                olv.DefaultRenderer = null;
            else
            {
                olv.DefaultRenderer = new BrightIdeasSoftware.HighlightTextRenderer(filter);
            }


            // Some renderers can be configured to highlight their aspect when they are renderering
            // a model that is matched by the filter. We can support that by configuring them with
            // the same filter as we are using.
            HighlightTextRenderer highlighter = olv.GetColumn(0).Renderer as HighlightTextRenderer;
            // Column 0 gets the filter only if its renderer is already a HighlightTextRenderer;
            // other renderers are left alone.
            if (highlighter != null)
                highlighter.Filter = filter;

            // Times only the assignment below, which is where the list view applies the filter.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Tell the list view to use the filter to choose what to display
            olv.AdditionalFilter = filter;

            sw.Stop();

            // When Objects is an IList the label compares totals, for example "Filtered 120 items
            // down to 8 items in 3ms"; otherwise it shows only the time.
            IList itemsAfterFiltering = olv.Objects as IList;
            if (itemsAfterFiltering == null)
                this.toolStripStatusLabel1.Text = String.Format("Filtered in {0}ms", sw.ElapsedMilliseconds);
            else
                this.toolStripStatusLabel1.Text = String.Format("Filtered {0} items down to {1} items in {2}ms",
                    itemsAfterFiltering.Count, olv.Items.Count, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Exports the ASIN grid to CSV, leaving out the check-box column "選択" and the image
        /// column.
        /// </summary>
        private void btn_export_csv_Click(object sender, EventArgs e)
        {
            // SaveFileDialogクラスのインスタンスを作成
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();


            saveFileDialog1.Filter = "CSV Files|*.csv";
            saveFileDialog1.Title = "Select a CSV File";
     
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                CsvFileWriter writer = new CsvFileWriter(saveFileDialog1.FileName);
                CsvRow header = new CsvRow();
                for (int i = 0; i < this.dataGrid_asin.Columns.Count; i++)
                {
                    if (this.dataGrid_asin.Columns[i].HeaderText == "選択" || this.dataGrid_asin.Columns[i].HeaderText == Common.Message.MSG_IMAGE)
                    {
                        continue;
                    }
                    header.Add(this.dataGrid_asin.Columns[i].HeaderText);
                }
                writer.WriteRow(header);

                // Rows.Count - 1 leaves out the last grid row, matching the other grid loops.
                for (int i = 0; i < this.dataGrid_asin.Rows.Count - 1; i++)
                {
                    CsvRow row = new CsvRow();
                    for (int j = 0; j < this.dataGrid_asin.Columns.Count; j++)
                    {
                        if (this.dataGrid_asin.Columns[j].HeaderText == "選択" || this.dataGrid_asin.Columns[j].HeaderText == Common.Message.MSG_IMAGE)
                        {
                            continue;
                        }

                        // Empty cells are written as empty strings so every row keeps the same
                        // number of fields as the header.
                        if (this.dataGrid_asin[j, i].Value == null)
                            row.Add("");
                        else
                            row.Add(this.dataGrid_asin[j, i].Value.ToString());
                    }
                    writer.WriteRow(row);
                }
                writer.Close();
            }
        }

        /// <summary>
        /// Deletes every checked ASIN from the database, the shared lists, both dictionaries and
        /// the grid, after confirmation and after any running fetch is stopped.
        /// </summary>
        private void btn_remove_checked_Click(object sender, EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_REMOVE_CHECKED_ASIN, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                if (false == cancelCatchThread())
                {
                    return;
                }
                // Store codes "jp" and "us" match the COUNTRY values read in the constructor; any
                // other store type leaves the code empty.
                string amazon_type = string.Empty;
                if (GlobalData.amazonType == Common.amazon_type.AMAZON_CO_JP)
                {
                    amazon_type = "jp";
                }
                else if (GlobalData.amazonType == Common.amazon_type.AMAZON_COM)
                {
                    amazon_type = "us";
                }

                List<string> asinList = new List<string>();
                for (int i = 0; i < this.dataGrid_asin.RowCount - 1; i++)
                {
                    // The check-box cell is cast straight to bool, so each row up to the last one
                    // must hold a bool value there.
                    bool isSelect = (bool)(this.dataGrid_asin.Rows[i].Cells[1].Value);
                    if (isSelect == true)
                    {
                        string asin_code = this.dataGrid_asin.Rows[i].Cells[2].Value.ToString();
                        Utility.DBUtility.deleteProductInfo(asin_code, amazon_type);
                        DataTypeConverter.RemoveAsinInfoAndProductList(asin_code, ref GlobalData.asinInfoList, ref GlobalData.productInfoList);
                        GlobalData.amazonProductDic.Remove(asin_code);
                        // Removing row i shifts the next row into index i and lowers RowCount; i--
                        // makes the loop check that slot again, so with rows 1 and 2 checked both
                        // are removed.
                        this.dataGrid_asin.Rows.RemoveAt(i);
                        GlobalData.productInfoDic.Remove(asin_code);
                        i--;
                    }
                }

                UpdateControls.UpdateProductListView_changeData(olvMain, GlobalData.productInfoList);
            }
        }


        /// <summary>
        /// Deletes every product whose FBA count is the text "0" and then removes the matching rows
        /// from the ASIN grid.
        /// </summary>
        private void btn_remove_no_fba_seller_Click(object sender, EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_QT_REMOVE_NO_FBA_SELLER, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                if (false == cancelCatchThread())
                {
                    return;
                }
                string amazon_type = string.Empty;
                if (GlobalData.amazonType == Common.amazon_type.AMAZON_CO_JP)
                {
                    amazon_type = "jp";
                }
                else if (GlobalData.amazonType == Common.amazon_type.AMAZON_COM)
                {
                    amazon_type = "us";
                }

                // Collects the removed ASINs so the grid pass below can match rows without
                // searching the product list again; Add throws if the same ASIN is added twice.
                Dictionary<string, string> noFbaAsinDic = new Dictionary<string, string>();
                for (int i = 0; i < GlobalData.productInfoList.Count; i++)
                {
                    // Compared as text, so only the exact string "0" counts as no FBA sellers.
                    if (GlobalData.productInfoList[i].FbaCount == "0")
                    {
                        string asin_code = GlobalData.productInfoList[i].AsinCode;
                        noFbaAsinDic.Add(asin_code, asin_code);
                        Utility.DBUtility.deleteProductInfo(asin_code, amazon_type);
                        DataTypeConverter.RemoveAsinInfoAndProductList(asin_code, ref GlobalData.asinInfoList, ref GlobalData.productInfoList);
                        GlobalData.amazonProductDic.Remove(asin_code);
                        // Stepping back keeps the scan aligned when the removal shortens
                        // productInfoList under the loop.
                        i--;
                    }
                }

                UpdateControls.UpdateProductListView_changeData(olvMain, GlobalData.productInfoList);

                // The grid is cleaned in a second pass, stepping back after each removal in the
                // same way.
                for (int i = 0; i < this.dataGrid_asin.RowCount - 1; i++)
                {
                    string check_asin_code = (string)this.dataGrid_asin.Rows[i].Cells[2].Value;
                    if (noFbaAsinDic.ContainsKey(check_asin_code))
                    {
                        this.dataGrid_asin.Rows.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Stops the fetch after confirmation, re-enables both start controls and clears the
        /// waiting status so unfinished products no longer show as pending.
        /// </summary>
        private void stopCatchInvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_STOP_AMAZON_FETCH, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                GlobalData.catchPool.Cancel();

                statCatchInvToolStripMenuItem.Enabled = true;
                btn_catchSelectedAsin.Enabled = true;
                for (int i = 0; i < GlobalData.productInfoList.Count; ++i )
                {
                    if (GlobalData.productInfoList[i].Status == Common.Message.MSG_NON_FINISH_ACQUISITION_PERIOD)
                        GlobalData.productInfoList[i].Status = "";
                }
                UpdateControls.UpdateProductListView_changeData(olvMain, GlobalData.productInfoList);
            }
        }

        private void settingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SettingForm settingForm = new SettingForm();
            settingForm.ShowDialog();
        }

        /// <summary>
        /// Hides the tray icon before ending the process so the icon is removed from the tray right
        /// away.
        /// </summary>
        private void ExitTrayToolStripMenu_Click(object sender, EventArgs e)
        {
            notifyIcon.Visible = false;
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Restores the window from the tray: it is shown again and un-minimized if needed, then
        /// brought to the front.
        /// </summary>
        private void notifyIcon_DoubleClick(object sender, MouseEventArgs e)
        {
            this.Visible = true;
            if (WindowState == System.Windows.Forms.FormWindowState.Minimized)
                WindowState = System.Windows.Forms.FormWindowState.Normal;
            Activate();    //メイン画面をアクティブにする
        }

        /// <summary>
        /// Cancelling the close keeps the app running in the tray; only the tray's exit item ends
        /// the process.
        /// </summary>
        private void MainForm_closing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Visible = false;
        }

        /// <summary>
        /// Returns false only when a fetch is running and the user declines to cancel it; with no
        /// running fetch, or after cancelling one, it returns true and the caller may go on.
        /// </summary>
        public bool cancelCatchThread()
        {
            bool result = true;
            if (GlobalData.catchPool.isExitAliveThread() == true)
            {
                DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_HAVE_IS_ALIVE_THREAD, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
                if (dlgResult == DialogResult.Yes)
                {
                    // After cancelling, the same cleanup as the stop menu item runs: pending
                    // statuses are cleared and both start controls are re-enabled.
                    GlobalData.catchPool.Cancel();

                    for (int i = 0; i < GlobalData.productInfoList.Count; ++i)
                    {
                        if (GlobalData.productInfoList[i].Status == Common.Message.MSG_NON_FINISH_ACQUISITION_PERIOD)
                            GlobalData.productInfoList[i].Status = "";
                    }
                    statCatchInvToolStripMenuItem.Enabled = true;
                    btn_catchSelectedAsin.Enabled = true;
                    UpdateControls.UpdateProductListView_changeData(olvMain, GlobalData.productInfoList);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Fetches only the checked ASINs, each tagged with the current store code.
        /// </summary>
        private void btn_catchSelectedAsin_Click(object sender, EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_START_SELECTED_AMAZON_FETCH, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                if (false == cancelCatchThread())
                {
                    return;
                }
                List<SearchAsin> list = new List<SearchAsin>();

                string amazon_type = string.Empty;
                if (GlobalData.amazonType == Common.amazon_type.AMAZON_COM)
                {
                    amazon_type = "us";
                }
                else if (GlobalData.amazonType == Common.amazon_type.AMAZON_CO_JP)
                {
                    amazon_type = "jp";
                }

                // Each checked row becomes a SearchAsin and is marked as waiting in the product
                // list; every mark redraws the list.
                for (int i = 0; i < this.dataGrid_asin.RowCount - 1; ++i)
                {
                    DataGridViewRow row = this.dataGrid_asin.Rows[i];
                    if ((bool)row.Cells[1].Value)
                    {
                        SearchAsin asin = new SearchAsin();
                        asin.asin = (string)row.Cells[2].Value;
                        asin.country = amazon_type;
                        list.Add(asin);
                        UPdateProductListViewStatus((string)row.Cells[2].Value);
                    }
                }

                // The pool is started only when at least one row is checked; otherwise the user is
                // told nothing was selected.
                if (list.Count > 0)
                {
                    // The button is disabled just for the duration of the call and enabled again
                    // as soon as it returns.
                    btn_catchSelectedAsin.Enabled = false;
                    GlobalData.catchPool.Start_catch_selected_asin(olvMain, olvMain_recom_product, dataGrid_asin, list);
                    btn_catchSelectedAsin.Enabled = true;
                }
                else
                {
                    DialogResult dlgNoSelectAsin = MessageBox.Show(Common.Message.MSG_NO_SELECTED_ASIN, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// The grid is found through the context menu's source control, so one menu can serve any
        /// grid whose column 1 is a check box.
        /// </summary>
        private void SelectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
            for (int i = 0; i < dgv.RowCount - 1; i++)
            {
                dgv.Rows[i].Cells[1].Value = true;
            }
        }

        private void UnselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
            for (int i = 0; i < dgv.RowCount - 1; i++)
            {
                dgv.Rows[i].Cells[1].Value = false;
            }
        }

        /// <summary>
        /// Checks the row of every selected cell; several selected cells in one row set the same
        /// box more than once.
        /// </summary>
        private void CheckSelecteItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
            int cnt =   dgv.GetCellCount(DataGridViewElementStates.Selected);
            if (cnt > 0)
            {
                for (int i = 0; i < cnt; i++)
                {
                    int rowindex = dgv.SelectedCells[i].RowIndex;
                    dgv.Rows[rowindex].Cells[1].Value = true;
                }
            }
        }

        private void notifyIcon_Click(object sender, MouseEventArgs e)
        {

        }

        private void cetifySerialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PayPalUtility p = new PayPalUtility(this);
            p.Payment();
        }

        private void qAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(GlobalData.QA_url);
        }

        private void contactUsSubToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(GlobalData.contactUs_url);
        }

        private void supportSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void supportSiteToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            Process.Start(GlobalData.supportSite_url);
        }

        /// <summary>
        /// Appends the first field of each non-empty CSV row to the seller text box, one ID per
        /// line.
        /// </summary>
        private void btn_in_seller_csv_Click(object sender, EventArgs e)
        {
            string date = System.DateTime.Now.ToString("yyyy/MM/dd");
            List<AmazonProductInfo> insertList = new List<AmazonProductInfo>();

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "CSV Files|*.csv";
            ofd.Title = "Select a CSV File";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                CsvFileReader textReader = new CsvFileReader(ofd.FileName);
                CsvRow seller = new CsvRow();

                // The same CsvRow is refilled on each ReadRow call, and reading stops when ReadRow
                // returns false.
                while (textReader.ReadRow(seller))
                {
                    if (seller[0] != "")
                    {
                        textBoxSeller.AppendText(seller[0] + "\r\n");
                    }
                }
                textReader.Close();
            }
        }

        private void btn_extractAsin_start_Click(object sender, EventArgs e)
        {
            // Splits on CRLF, or LF as Mono's text box types it, so the list can contain empty
            // strings from blank lines or a trailing line break; they are passed on as they are.
            string sellerIdStr = textBoxSeller.Text;
            string[] bundleStr = { "\r\n", "\n" };
            string[] sellerIdArray = sellerIdStr.Split(bundleStr, StringSplitOptions.None);
            List<string> sellerIdList = new List<string>(sellerIdArray);

            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_START_SELLER_PRODUCT_FETCH, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                // Any earlier seller run is stopped and discarded before a new one starts, so only
                // one writes to the seller grid at a time.
                dataGridView_seller.Rows.Clear();
                if (GlobalData.sellerProductCatch != null)
                {
                    GlobalData.sellerProductCatch.Stop();
                    GlobalData.sellerProductCatch = null;
                }

                GlobalData.sellerProductCatch = new Utility.SellerProductCatch(dataGridView_seller, sellerIdList);
                GlobalData.sellerProductCatch.start();

                btn_extractAsin_start.Enabled = false;
                // Pumps window messages while the worker runs, so the form stays responsive and
                // the stop button can be clicked; the start button stays disabled until the worker
                // is no longer alive.
                while (GlobalData.sellerProductCatch.isAlive())
                {
                    Application.DoEvents();
                }
                btn_extractAsin_start.Enabled = true;

            }
        }

        /// <summary>
        /// Stops the seller run if one exists; the object is kept, so its worker may still be alive
        /// when this returns.
        /// </summary>
        private void btn_stop_seller_product_asin_Click(object sender, EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_STOP_SELLER_PRODUCT_FETCH, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                if (GlobalData.sellerProductCatch != null)
                {
                    GlobalData.sellerProductCatch.Stop();
                }
            }
        }

        /// <summary>
        /// Exports the seller grid to CSV with the same column skips and empty-cell handling as the
        /// ASIN grid export.
        /// </summary>
        private void btn_out_seller_asin_csv_Click(object sender, EventArgs e)
        {
            // SaveFileDialogクラスのインスタンスを作成
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();


            saveFileDialog1.Filter = "CSV Files|*.csv";
            saveFileDialog1.Title = "Select a CSV File";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                CsvFileWriter writer = new CsvFileWriter(saveFileDialog1.FileName);
                CsvRow header = new CsvRow();
                for (int i = 0; i < this.dataGridView_seller.Columns.Count; i++)
                {
                    if (this.dataGridView_seller.Columns[i].HeaderText == "選択" || this.dataGridView_seller.Columns[i].HeaderText == Common.Message.MSG_IMAGE)
                    {
                        continue;
                    }
                    header.Add(this.dataGridView_seller.Columns[i].HeaderText);
                }
                writer.WriteRow(header);

                for (int i = 0; i < this.dataGridView_seller.Rows.Count - 1; i++)
                {
                    CsvRow row = new CsvRow();
                    for (int j = 0; j < this.dataGridView_seller.Columns.Count; j++)
                    {
                        if (this.dataGridView_seller.Columns[j].HeaderText == "選択" || this.dataGridView_seller.Columns[j].HeaderText == Common.Message.MSG_IMAGE)
                        {
                            continue;
                        }

                        if (this.dataGridView_seller[j, i].Value == null)
                            row.Add("");
                        else
                            row.Add(this.dataGridView_seller[j, i].Value.ToString());
                    }
                    writer.WriteRow(row);
                }
                writer.Close();
            }
        }

        /// <summary>
        /// Moves checked seller-grid ASINs into the tracked ASIN list: they leave the seller grid
        /// and list, and any ASIN not already tracked is stored and added to the ASIN grid.
        /// </summary>
        private void btn_add_to_asinList_Click(object sender, EventArgs e)
        {
            List<string> checkList = new List<string>();
            string date = System.DateTime.Now.ToString("yyyy/MM/dd");
            List<AmazonProductInfo> insertList = new List<AmazonProductInfo>();

            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_ADD_SEL_ASIN_INTO_ASIN_LIST, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                for (int i = 0; i < this.dataGridView_seller.RowCount - 1; i++)
                {
                    bool isSelect = (bool)(this.dataGridView_seller.Rows[i].Cells[1].Value);
                    if (isSelect == true)
                    {
                        string asin = this.dataGridView_seller.Rows[i].Cells[2].Value.ToString();
                        checkList.Add(asin);

                        // Each moved ASIN is removed from the seller list and grid even if it is
                        // already tracked and so is not inserted below.
                        GlobalData.sellerProductList.Remove(asin);
                        this.dataGridView_seller.Rows.RemoveAt(i);
                        i--;
                    }
                }

                string amazon_type = string.Empty;
                if (GlobalData.amazonType == Common.amazon_type.AMAZON_CO_JP)
                {
                    amazon_type = "jp";
                }
                else if (GlobalData.amazonType == Common.amazon_type.AMAZON_COM)
                {
                    amazon_type = "us";
                }

                // Empty strings and ASINs already in amazonProductDic are skipped, so tracked
                // products keep their existing dates and period.
                for (int i = 0; i < checkList.Count; i++)
                {
                    string asin = checkList[i];
                    if (asin != "")
                    {
                        // New entries get the default fetch period, start unfinished and use
                        // today's date for both the creation and update dates.
                        if (GlobalData.amazonProductDic.ContainsKey(asin) == false)
                        {
                            AmazonProductInfo info = new AmazonProductInfo();
                            info.asin = checkList[i];
                            info.fetch_period = AmazonConst.defaultFetchPeriod;
                            info.isFinished = false;
                            info.create_date = date;
                            info.update_date = date;
                            info.country = amazon_type;
                            insertList.Add(info);
                        }
                    }
                }
                
                // The database is written first; appendAsinInfo then adds the new entries to the
                // shared dictionary and ASIN list and returns only those, so the grid gains just
                // the new rows.
                Utility.DBUtility.upgradeProduct(insertList);

                List<ASINInfo> OutAsinInfoList;
                DataTypeConverter.appendAsinInfo(insertList, ref GlobalData.amazonProductDic, ref GlobalData.asinInfoList, out OutAsinInfoList);

                updateControlsHandler.UpdateAsinListView(dataGrid_asin, OutAsinInfoList);

                // Clears textBoxASIN after the add.
                this.textBoxASIN.Text = string.Empty;
            }



        }

        /// <summary>
        /// Removes checked rows from the seller grid and their column 2 values from the seller
        /// list, without touching the database.
        /// </summary>
        private void btn_remove_seller_checkedAsin_Click(object sender, EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show(Common.Message.MSG_REMOVE_CHECKED_ASIN, Common.Message.MSG_IMPORT_QUESTION, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                for (int i = 0; i < this.dataGridView_seller.RowCount - 1; i++)
                {
                    bool isSelect = (bool)(this.dataGridView_seller.Rows[i].Cells[1].Value);
                    if (isSelect == true)
                    {
                        string seller_id = this.dataGridView_seller.Rows[i].Cells[2].Value.ToString();
                        GlobalData.sellerProductList.Remove(seller_id);
                        this.dataGridView_seller.Rows.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Exports the recommended list using the shared list-view CSV writer.
        /// </summary>
        private void btnExportCSV_recom_product_Click(object sender, EventArgs e)
        {
            ExportCSV(this.olvMain_recom_product);
        }
        /// <summary>
        /// Remembers the seller ID and ASIN of the first selected row in fields that the
        /// context-menu handlers below use, then opens the seller or product menu depending on the
        /// clicked column.
        /// </summary>
        private void olvMainRecommend_rclick(object sender, CellRightClickEventArgs e)
        {
            string clickColumnName = string.Empty;

            // A negative column index leaves the name empty, which leads to the product menu.
            if (e.ColumnIndex >= 0)
                clickColumnName = this.olvMain_recom_product.Columns[e.ColumnIndex].Text;

            int column_index = 0;
            // Without a selected row there is nothing to remember, so no menu opens.
            if (this.olvMain_recom_product.SelectedItems == null || this.olvMain_recom_product.SelectedItems.Count == 0 )
                return;

            if (clickColumnName == "Seller ID" || clickColumnName == "店名" || clickColumnName == "セラー評価")
            {
                // Walks the columns in display order, counting positions to pick sub-items; the
                // walk stops at the ASIN column, so the seller ID is read only from a column that
                // comes before it.
                foreach (ColumnHeader col in this.olvMain_recom_product.Columns)
                {
                    if (col.Text == "Seller ID")
                    {
                        this.recommend_sellerID = this.olvMain_recom_product.SelectedItems[0].SubItems[column_index].Text;
                    }
                    if (col.Text == "ASIN")
                    {
                        this.recommend_asin = this.olvMain_recom_product.SelectedItems[0].SubItems[column_index].Text;
                        break;
                    }
                    column_index++;
                }


                // Shown at the current mouse position.
                this.contextMenuStrip_recom_seller.Show(MousePosition);

            }
            else
            {
                // Only the ASIN is picked here; recommend_sellerID keeps whatever an earlier
                // seller-column click stored.
                foreach (ColumnHeader col in this.olvMain_recom_product.Columns)
                {
                    if (col.Text == "ASIN")
                    {
                        this.recommend_asin = this.olvMain_recom_product.SelectedItems[0].SubItems[column_index].Text;
                        break;
                    }
                    column_index++;
                }

                this.contextMenuStrip_recom_product.Show(MousePosition);
            }
        }

        /// <summary>
        /// Opens the seller's page in the default browser by appending the remembered seller ID to
        /// the store's seller URL.
        /// </summary>
        private void recomSellerlistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(crifanLibAmazon.constAmazonGpSellerUrl + this.recommend_sellerID);
        }

        /// <summary>
        /// Builds a product page address from the store domain, the remembered ASIN and the seller
        /// ID, so the page is limited to that seller's offer.
        /// </summary>
        private void recomSellerDetailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = string.Format("{0}/dp/{1}/ref=?m={2}", crifanLibAmazon.constAmazonDomainUrl, this.recommend_asin, this.recommend_sellerID);
            Process.Start(path);
        }

        /// <summary>
        /// Opens the sales detail dialog for the remembered seller and blocks until it is closed.
        /// </summary>
        private void salePerformanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RecommDetailForm form = new RecommDetailForm(this.recommend_sellerID);
            form.ShowDialog();
        }

        /// <summary>
        /// Opens the offer listing for the remembered ASIN in the default browser.
        /// </summary>
        private void recomProductListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(crifanLibAmazon.constAmazonGpOfferListingUrl + this.recommend_asin);
        }

    }
}
