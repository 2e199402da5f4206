using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using AmaCheck.Common;
using AmaCheck.UI;
using NLog;

namespace AmaCheck
{
    partial class MainForm
    {
        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージード リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fetchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statCatchInvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopCatchInvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cetifySerialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.qAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contactUsSubToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supportSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelStore = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBox_jp = new System.Windows.Forms.CheckBox();
            this.checkBox_us = new System.Windows.Forms.CheckBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage_asin = new System.Windows.Forms.TabPage();
            this.tabPage_product = new System.Windows.Forms.TabPage();
            this.tabPage_seller = new System.Windows.Forms.TabPage();
            this.tabPage_recommend = new System.Windows.Forms.TabPage();
            this.textBoxASIN = new System.Windows.Forms.TextBox();
            this.dataGrid_asin = new System.Windows.Forms.DataGridView();
            this.panelAsinButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_catchSelectedAsin = new System.Windows.Forms.Button();
            this.btn_remove_checked = new System.Windows.Forms.Button();
            this.btn_remove_no_fba_seller = new System.Windows.Forms.Button();
            this.btn_export_csv = new System.Windows.Forms.Button();
            this.olvMain = new BrightIdeasSoftware.ObjectListView();
            this.panelProductFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.label_filter = new System.Windows.Forms.Label();
            this.textBox_filter = new System.Windows.Forms.TextBox();
            this.label_notification = new System.Windows.Forms.Label();
            this.textBoxSeller = new System.Windows.Forms.TextBox();
            this.panelSellerButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_in_seller_csv = new System.Windows.Forms.Button();
            this.btn_extractAsin_start = new System.Windows.Forms.Button();
            this.btn_stop_seller_product_asin = new System.Windows.Forms.Button();
            this.dataGridView_seller = new System.Windows.Forms.DataGridView();
            this.panelSellerGridButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_out_seller_asin_csv = new System.Windows.Forms.Button();
            this.btn_add_to_asinList = new System.Windows.Forms.Button();
            this.btn_remove_seller_checkedAsin = new System.Windows.Forms.Button();
            this.olvMain_recom_product = new BrightIdeasSoftware.ObjectListView();
            this.panelRecommendFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.label_filter_recom_goods = new System.Windows.Forms.Label();
            this.textBox_filter_recom_goods = new System.Windows.Forms.TextBox();
            this.btnExportCSV_recom_product = new System.Windows.Forms.Button();
            this.contextMenuStrip_select = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SelectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UnselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CheckSelecteItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip_recom_seller = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.recomSellerlistToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recomSellerDetailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.salePerformanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip_recom_product = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.recomProductToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recomProductDetailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recomProductListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip_tray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ExitTrayToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_asin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_seller)).BeginInit();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fetchToolStripMenuItem,
            this.settingToolStripMenuItem,
            this.cetifySerialToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.fetchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statCatchInvToolStripMenuItem,
            this.stopCatchInvToolStripMenuItem});
            this.fetchToolStripMenuItem.Text = "在庫取得";
            this.statCatchInvToolStripMenuItem.Text = "在庫取得開始";
            this.statCatchInvToolStripMenuItem.Click += new System.EventHandler(this.statCatchInvToolStripMenuItem_Click);
            this.stopCatchInvToolStripMenuItem.Text = "在庫取得終了";
            this.stopCatchInvToolStripMenuItem.Click += new System.EventHandler(this.stopCatchInvToolStripMenuItem_Click);
            this.settingToolStripMenuItem.Text = "設定";
            this.settingToolStripMenuItem.Click += new System.EventHandler(this.settingToolStripMenuItem_Click);
            this.cetifySerialToolStripMenuItem.Text = "課金";
            this.cetifySerialToolStripMenuItem.Click += new System.EventHandler(this.cetifySerialToolStripMenuItem_Click);
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.qAToolStripMenuItem,
            this.contactUsSubToolStripMenuItem,
            this.supportSiteToolStripMenuItem});
            this.helpToolStripMenuItem.Text = "ヘルプ";
            this.qAToolStripMenuItem.Text = "Q&&A";
            this.qAToolStripMenuItem.Click += new System.EventHandler(this.qAToolStripMenuItem_Click);
            this.contactUsSubToolStripMenuItem.Text = "お問い合わせ";
            this.contactUsSubToolStripMenuItem.Click += new System.EventHandler(this.contactUsSubToolStripMenuItem_Click);
            this.supportSiteToolStripMenuItem.Text = "サポートサイト";
            this.supportSiteToolStripMenuItem.Click += new System.EventHandler(this.supportSiteToolStripMenuItem_Click_1);
            //
            // panelStore
            //
            this.panelStore.Controls.Add(this.checkBox_jp);
            this.panelStore.Controls.Add(this.checkBox_us);
            this.panelStore.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelStore.Height = 30;
            this.checkBox_jp.Text = "日本";
            this.checkBox_jp.AutoSize = true;
            this.checkBox_jp.Click += new System.EventHandler(this.checkBox_jp_click);
            this.checkBox_jp.CheckedChanged += new System.EventHandler(this.checkBox_jp_CheckedChanged);
            this.checkBox_us.Text = "アメリカ";
            this.checkBox_us.AutoSize = true;
            this.checkBox_us.Click += new System.EventHandler(this.checkBox_us_click);
            //
            // tabControl
            //
            this.tabControl.Controls.Add(this.tabPage_asin);
            this.tabControl.Controls.Add(this.tabPage_product);
            this.tabControl.Controls.Add(this.tabPage_seller);
            this.tabControl.Controls.Add(this.tabPage_recommend);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPage_asin.Text = "ASIN管理";
            this.tabPage_product.Text = "在庫一覧";
            this.tabPage_seller.Text = "セラー商品";
            this.tabPage_recommend.Text = "おすすめ商品";
            //
            // tabPage_asin
            //
            this.tabPage_asin.Controls.Add(this.dataGrid_asin);
            this.tabPage_asin.Controls.Add(this.textBoxASIN);
            this.tabPage_asin.Controls.Add(this.panelAsinButtons);
            this.textBoxASIN.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxASIN.Multiline = true;
            this.textBoxASIN.Height = 60;
            this.dataGrid_asin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid_asin.ContextMenuStrip = this.contextMenuStrip_select;
            this.dataGrid_asin.Columns.Add(TextColumn("ID", true));
            this.dataGrid_asin.Columns.Add(new System.Windows.Forms.DataGridViewCheckBoxColumn() { HeaderText = "選択", ReadOnly = true, Width = 40 });
            this.dataGrid_asin.Columns.Add(TextColumn("ASIN", true));
            this.dataGrid_asin.Columns.Add(TextColumn("商品名", true));
            this.dataGrid_asin.Columns.Add(TextColumn("カート価格", true));
            this.dataGrid_asin.Columns.Add(TextColumn(AmaCheck.Common.Message.MSG_RANK, true));
            this.dataGrid_asin.Columns.Add(TextColumn("登録日", true));
            this.dataGrid_asin.Columns.Add(new System.Windows.Forms.DataGridViewButtonColumn() { HeaderText = AmaCheck.Common.Message.MSG_RESTART_ACQUISITION });
            this.dataGrid_asin.Columns.Add(TextColumn("取得状況", true));
            this.dataGrid_asin.Columns.Add(TextColumn("取得期間", true));
            this.dataGrid_asin.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.asinGrid_cellcontent_click);
            this.dataGrid_asin.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.asinDatagrid_sort_compare);
            this.panelAsinButtons.Controls.Add(this.btn_catchSelectedAsin);
            this.panelAsinButtons.Controls.Add(this.btn_remove_checked);
            this.panelAsinButtons.Controls.Add(this.btn_remove_no_fba_seller);
            this.panelAsinButtons.Controls.Add(this.btn_export_csv);
            this.panelAsinButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelAsinButtons.Height = 36;
            this.btn_catchSelectedAsin.Text = "チェックした商品の在庫取得";
            this.btn_catchSelectedAsin.AutoSize = true;
            this.btn_catchSelectedAsin.Click += new System.EventHandler(this.btn_catchSelectedAsin_Click);
            this.btn_remove_checked.Text = AmaCheck.Common.Message.MSG_REMOVE_SELECT_REMOVE_CHECK;
            this.btn_remove_checked.AutoSize = true;
            this.btn_remove_checked.Click += new System.EventHandler(this.btn_remove_checked_Click);
            this.btn_remove_no_fba_seller.Text = AmaCheck.Common.Message.MSG_REMOVE_NO_FBA_SELLER;
            this.btn_remove_no_fba_seller.AutoSize = true;
            this.btn_remove_no_fba_seller.Click += new System.EventHandler(this.btn_remove_no_fba_seller_Click);
            this.btn_export_csv.Text = "CSV出力";
            this.btn_export_csv.AutoSize = true;
            this.btn_export_csv.Click += new System.EventHandler(this.btn_export_csv_Click);
            //
            // tabPage_product
            //
            this.tabPage_product.Controls.Add(this.olvMain);
            this.tabPage_product.Controls.Add(this.panelProductFilter);
            this.olvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            string[] productAspects = { "Id", "AsinCode", "ProductImg", "ProductName", "FbaCount", "InvAmt", "CartCost", "Decrease1", "Decrease2", "UpdateDate", "Status" };
            for (int i = 0; i < productAspects.Length; i++)
            {
                this.olvMain.Columns.Add(new BrightIdeasSoftware.OLVColumn() { Text = AmaCheck.Common.HeaderList.ProductItemHeader[i], AspectName = productAspects[i], Width = 90 });
            }
            this.panelProductFilter.Controls.Add(this.label_filter);
            this.panelProductFilter.Controls.Add(this.textBox_filter);
            this.panelProductFilter.Controls.Add(this.label_notification);
            this.panelProductFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelProductFilter.Height = 30;
            this.label_filter.Text = "フィルター";
            this.label_filter.AutoSize = true;
            this.textBox_filter.Width = 200;
            this.textBox_filter.TextChanged += new System.EventHandler(this.textFilter_textChanged);
            this.label_notification.Text = AmaCheck.Common.Message.MSG_LABEL_NOTIFICATION;
            this.label_notification.AutoSize = true;
            //
            // tabPage_seller
            //
            this.tabPage_seller.Controls.Add(this.dataGridView_seller);
            this.tabPage_seller.Controls.Add(this.panelSellerButtons);
            this.tabPage_seller.Controls.Add(this.textBoxSeller);
            this.tabPage_seller.Controls.Add(this.panelSellerGridButtons);
            this.textBoxSeller.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxSeller.Multiline = true;
            this.textBoxSeller.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxSeller.Height = 80;
            this.panelSellerButtons.Controls.Add(this.btn_in_seller_csv);
            this.panelSellerButtons.Controls.Add(this.btn_extractAsin_start);
            this.panelSellerButtons.Controls.Add(this.btn_stop_seller_product_asin);
            this.panelSellerButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSellerButtons.Height = 36;
            this.btn_in_seller_csv.Text = "CSV読込";
            this.btn_in_seller_csv.AutoSize = true;
            this.btn_in_seller_csv.Click += new System.EventHandler(this.btn_in_seller_csv_Click);
            this.btn_extractAsin_start.Text = "開始";
            this.btn_extractAsin_start.Click += new System.EventHandler(this.btn_extractAsin_start_Click);
            this.btn_stop_seller_product_asin.Text = "停止";
            this.btn_stop_seller_product_asin.Click += new System.EventHandler(this.btn_stop_seller_product_asin_Click);
            this.dataGridView_seller.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_seller.ContextMenuStrip = this.contextMenuStrip_select;
            this.dataGridView_seller.Columns.Add(TextColumn("No", true));
            this.dataGridView_seller.Columns.Add(new System.Windows.Forms.DataGridViewCheckBoxColumn() { HeaderText = "選択", Width = 40 });
            this.dataGridView_seller.Columns.Add(TextColumn("ASIN", true));
            this.dataGridView_seller.Columns.Add(TextColumn("商品名", true));
            this.dataGridView_seller.Columns.Add(TextColumn("在庫数", true));
            this.dataGridView_seller.Columns.Add(TextColumn("カート価格", true));
            this.dataGridView_seller.Columns.Add(TextColumn(AmaCheck.Common.Message.MSG_RANK, true));
            this.dataGridView_seller.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.SellerProductGrid_compare);
            this.panelSellerGridButtons.Controls.Add(this.btn_out_seller_asin_csv);
            this.panelSellerGridButtons.Controls.Add(this.btn_add_to_asinList);
            this.panelSellerGridButtons.Controls.Add(this.btn_remove_seller_checkedAsin);
            this.panelSellerGridButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSellerGridButtons.Height = 36;
            this.btn_out_seller_asin_csv.Text = "CSV出力";
            this.btn_out_seller_asin_csv.AutoSize = true;
            this.btn_out_seller_asin_csv.Click += new System.EventHandler(this.btn_out_seller_asin_csv_Click);
            this.btn_add_to_asinList.Text = "ASIN管理に追加";
            this.btn_add_to_asinList.AutoSize = true;
            this.btn_add_to_asinList.Click += new System.EventHandler(this.btn_add_to_asinList_Click);
            this.btn_remove_seller_checkedAsin.Text = "チェックしたASINを削除";
            this.btn_remove_seller_checkedAsin.AutoSize = true;
            this.btn_remove_seller_checkedAsin.Click += new System.EventHandler(this.btn_remove_seller_checkedAsin_Click);
            //
            // tabPage_recommend
            //
            this.tabPage_recommend.Controls.Add(this.olvMain_recom_product);
            this.tabPage_recommend.Controls.Add(this.panelRecommendFilter);
            this.olvMain_recom_product.Dock = System.Windows.Forms.DockStyle.Fill;
            string[,] recommendColumns = {
                { "ID", "Id" }, { "Seller ID", "Seller_id" }, { "店名", "Seller_name" }, { "セラー評価", "Seller_feedback" },
                { "ASIN", "AsinCode" }, { "画像", "ProductImg" }, { "商品名", "ProductName" }, { "在庫数", "InvAmt" },
                { "カート価格", "CartCost" }, { "減少1", "Decrease1" }, { "減少2", "Decrease2" }, { "更新日", "UpdateDate" } };
            for (int i = 0; i < recommendColumns.GetLength(0); i++)
            {
                this.olvMain_recom_product.Columns.Add(new BrightIdeasSoftware.OLVColumn() { Text = recommendColumns[i, 0], AspectName = recommendColumns[i, 1], Width = 90 });
            }
            this.olvMain_recom_product.CellRightClick += new System.EventHandler<BrightIdeasSoftware.CellRightClickEventArgs>(this.olvMainRecommend_rclick);
            this.panelRecommendFilter.Controls.Add(this.label_filter_recom_goods);
            this.panelRecommendFilter.Controls.Add(this.textBox_filter_recom_goods);
            this.panelRecommendFilter.Controls.Add(this.btnExportCSV_recom_product);
            this.panelRecommendFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRecommendFilter.Height = 36;
            this.label_filter_recom_goods.Text = "フィルター";
            this.label_filter_recom_goods.AutoSize = true;
            this.textBox_filter_recom_goods.Width = 200;
            this.textBox_filter_recom_goods.TextChanged += new System.EventHandler(this.textFilter_recommend_product_changed);
            this.btnExportCSV_recom_product.Text = "CSV出力";
            this.btnExportCSV_recom_product.AutoSize = true;
            this.btnExportCSV_recom_product.Click += new System.EventHandler(this.btnExportCSV_recom_product_Click);
            //
            // contextMenuStrip_select
            //
            this.contextMenuStrip_select.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SelectAllToolStripMenuItem,
            this.UnselectAllToolStripMenuItem,
            this.CheckSelecteItemToolStripMenuItem});
            this.contextMenuStrip_select.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_select_popup_Opening);
            this.SelectAllToolStripMenuItem.Text = "すべて選択";
            this.SelectAllToolStripMenuItem.Click += new System.EventHandler(this.SelectAllToolStripMenuItem_Click);
            this.UnselectAllToolStripMenuItem.Text = "すべて選択解除";
            this.UnselectAllToolStripMenuItem.Click += new System.EventHandler(this.UnselectAllToolStripMenuItem_Click);
            this.CheckSelecteItemToolStripMenuItem.Text = "選択した行をチェック";
            this.CheckSelecteItemToolStripMenuItem.Click += new System.EventHandler(this.CheckSelecteItemToolStripMenuItem_Click);
            //
            // contextMenuStrip_recom_seller
            //
            this.contextMenuStrip_recom_seller.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recomSellerlistToolStripMenuItem,
            this.recomSellerDetailToolStripMenuItem,
            this.salePerformanceToolStripMenuItem});
            this.recomSellerlistToolStripMenuItem.Text = "セラーの商品一覧";
            this.recomSellerlistToolStripMenuItem.Click += new System.EventHandler(this.recomSellerlistToolStripMenuItem_Click);
            this.recomSellerDetailToolStripMenuItem.Text = "このセラーの商品ページ";
            this.recomSellerDetailToolStripMenuItem.Click += new System.EventHandler(this.recomSellerDetailToolStripMenuItem_Click);
            this.salePerformanceToolStripMenuItem.Text = "販売実績";
            this.salePerformanceToolStripMenuItem.Click += new System.EventHandler(this.salePerformanceToolStripMenuItem_Click);
            //
            // contextMenuStrip_recom_product
            //
            this.contextMenuStrip_recom_product.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recomProductToolStripMenuItem,
            this.recomProductDetailToolStripMenuItem,
            this.recomProductListToolStripMenuItem});
            this.recomProductToolStripMenuItem.Text = "商品ページ";
            this.recomProductToolStripMenuItem.Click += new System.EventHandler(this.recomProductToolStripMenuItem_Click);
            this.recomProductDetailToolStripMenuItem.Text = AmaCheck.Common.Message.MSG_DETAIL;
            this.recomProductDetailToolStripMenuItem.Click += new System.EventHandler(this.recomProductDetailToolStripMenuItem_Click);
            this.recomProductListToolStripMenuItem.Text = "出品者一覧";
            this.recomProductListToolStripMenuItem.Click += new System.EventHandler(this.recomProductListToolStripMenuItem_Click);
            //
            // statusStrip
            //
            this.statusStrip.Items.Add(this.toolStripStatusLabel1);
            //
            // notifyIcon
            //
            this.contextMenuStrip_tray.Items.Add(this.ExitTrayToolStripMenu);
            this.ExitTrayToolStripMenu.Text = "終了";
            this.ExitTrayToolStripMenu.Click += new System.EventHandler(this.ExitTrayToolStripMenu_Click);
            this.notifyIcon.ContextMenuStrip = this.contextMenuStrip_tray;
            this.notifyIcon.Icon = this.Icon;
            this.notifyIcon.Text = "AmaCheck";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_Click);
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_DoubleClick);
            //
            // MainForm
            //
            this.ClientSize = new System.Drawing.Size(1100, 680);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelStore);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = AmaCheck.Common.Message.MSG_APP_TITLE_TEST;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_closing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_closed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_asin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_seller)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static System.Windows.Forms.DataGridViewTextBoxColumn TextColumn(string headerText, bool readOnly)
        {
            return new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = headerText, ReadOnly = readOnly };
        }

        #endregion

        private DataGridView dataGrid_asin;
        public CheckBox checkBox_jp;
        public CheckBox checkBox_us;
        private TextBox textBox_filter_recom_goods;
        private BrightIdeasSoftware.ObjectListView olvMain_recom_product;
        string recommend_asin;
        string recommend_sellerID;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fetchToolStripMenuItem;
        private ToolStripMenuItem statCatchInvToolStripMenuItem;
        private ToolStripMenuItem stopCatchInvToolStripMenuItem;
        private ToolStripMenuItem settingToolStripMenuItem;
        private ToolStripMenuItem cetifySerialToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem qAToolStripMenuItem;
        private ToolStripMenuItem contactUsSubToolStripMenuItem;
        private ToolStripMenuItem supportSiteToolStripMenuItem;
        private FlowLayoutPanel panelStore;
        private TabControl tabControl;
        private TabPage tabPage_asin;
        private TabPage tabPage_product;
        private TabPage tabPage_seller;
        private TabPage tabPage_recommend;
        private TextBox textBoxASIN;
        private FlowLayoutPanel panelAsinButtons;
        private Button btn_catchSelectedAsin;
        private Button btn_remove_checked;
        private Button btn_remove_no_fba_seller;
        private Button btn_export_csv;
        private BrightIdeasSoftware.ObjectListView olvMain;
        private FlowLayoutPanel panelProductFilter;
        private Label label_filter;
        private TextBox textBox_filter;
        private Label label_notification;
        private TextBox textBoxSeller;
        private FlowLayoutPanel panelSellerButtons;
        private Button btn_in_seller_csv;
        private Button btn_extractAsin_start;
        private Button btn_stop_seller_product_asin;
        private DataGridView dataGridView_seller;
        private FlowLayoutPanel panelSellerGridButtons;
        private Button btn_out_seller_asin_csv;
        private Button btn_add_to_asinList;
        private Button btn_remove_seller_checkedAsin;
        private FlowLayoutPanel panelRecommendFilter;
        private Label label_filter_recom_goods;
        private Button btnExportCSV_recom_product;
        private ContextMenuStrip contextMenuStrip_select;
        private ToolStripMenuItem SelectAllToolStripMenuItem;
        private ToolStripMenuItem UnselectAllToolStripMenuItem;
        private ToolStripMenuItem CheckSelecteItemToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip_recom_seller;
        private ToolStripMenuItem recomSellerlistToolStripMenuItem;
        private ToolStripMenuItem recomSellerDetailToolStripMenuItem;
        private ToolStripMenuItem salePerformanceToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip_recom_product;
        private ToolStripMenuItem recomProductToolStripMenuItem;
        private ToolStripMenuItem recomProductDetailToolStripMenuItem;
        private ToolStripMenuItem recomProductListToolStripMenuItem;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenuStrip_tray;
        private ToolStripMenuItem ExitTrayToolStripMenu;
        
        private void recomProductToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(crifanLibAmazon.constAmazonGpProductUrl + recommend_asin);
        }

        private void recomProductDetailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DetailForm d = new DetailForm(AmaCheck.Common.GlobalData.amazonProductDic[recommend_asin]);
            d.ShowDialog();
        }
               

        private void textFilter_recommend_product_changed(object sender, EventArgs e)
        {
            TimedFilter(olvMain_recom_product, textBox_filter_recom_goods.Text);
        }

        private void contextMenuStrip_select_popup_Opening(object sender, CancelEventArgs e)
        {

        }
        private String ExtractFirstInt(String str,String search){
               int demo = str.IndexOf(search);
               return str.Substring(0, demo);
        }
        private void SellerProductGrid_compare(object sender, DataGridViewSortCompareEventArgs e)
        {
            string textcell_str = e.CellValue1 as string;
            int value1_int = 0;
            int value2_int = 0;
            if (textcell_str != null)
            {
                string value1_str = (string)e.CellValue1;
                string value2_str = (string)e.CellValue2;
                if (value2_str == null) return ;

                if (value1_str.IndexOf("-") >= 0 ){
                        value1_str = ExtractFirstInt(value1_str, "-");
                    }
                    if (value2_str.IndexOf("-") >= 0 ){
                        value2_str = ExtractFirstInt(value2_str, "-");
                    }
                if (value1_str.IndexOf("位") > 0) //Rank:5000 like this
                {
                    value1_str = value1_str.Trim(new char[] {'位'});
                    value2_str = value2_str.Trim(new char[] {'位'});
                    value1_int = int.Parse(value1_str);
                    value2_int = int.Parse(value2_str);
                    e.SortResult = value1_int.CompareTo(value2_int);
                    e.Handled = true;

                }else if (value1_str.IndexOf("件") > 0)
                {
                    value1_str = value1_str.Trim(new char[] {'件'});
                    value2_str = value2_str.Trim(new char[] {'件'});
                    value1_int = int.Parse(value1_str);
                    value2_int = int.Parse(value2_str);
                    e.SortResult = value1_int.CompareTo(value2_int);
                    e.Handled = true;
                    
                       
                }
                else
                {
                    float ol = 0;
                    var r1 = float.TryParse(value1_str, out ol);
                    var r2 = float.TryParse(value2_str, out ol);
                    if (r1 || r2)
                    {
                        if (!r1) value1_str = "0";
                        value1_int = (int)float.Parse(value1_str);
                        if (!r2) value2_str = "0";
                        value2_int = (int)float.Parse(value2_str);
                        e.SortResult = value1_int.CompareTo(value2_int);
                        e.Handled = true;
                    }
                    else
                    {
                        e.SortResult = String.Compare(textcell_str, (string)e.CellValue2,
                            StringComparison.CurrentCultureIgnoreCase);
                        e.Handled = true;
                    }

                }
                
               
               
            }
            else
            {

                IComparable comparable = e.CellValue1 as IComparable;
                if (comparable != null)
                {
                    e.SortResult = comparable.CompareTo(e.CellValue2);
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
        }

        private void checkBox_us_click(object sender, EventArgs e)
        {
            if (checkBox_us.Checked)
            {

                if (cancelCatchThread() == false)
                {
                    checkBox_us.Checked = false;
                    return;

                }
                if (AmaCheck.Common.GlobalData.sellerProductCatch != null)
                {
                    AmaCheck.Common.GlobalData.sellerProductCatch.Stop();
                }
                dataGrid_asin.Rows.Clear();
                GlobalData.amazonType = amazon_type.AMAZON_COM;
                checkBox_jp.Checked = false;
                crifanLibAmazon.constAmazonDomainUrl = "http://www.amazon.com";
                crifanLibAmazon.RefreshURL();
                GlobalData.modifyRegistry.Write("COUNTRY", "us");
                RefreshControlData();
            }
        }

        private void checkBox_jp_click(object sender, EventArgs e)
        {
            if (checkBox_jp.Checked)
            {
                if (cancelCatchThread() == false)
                {
                    checkBox_jp.Checked = false;
                    return;

                }
                if (AmaCheck.Common.GlobalData.sellerProductCatch != null)
                {
                    AmaCheck.Common.GlobalData.sellerProductCatch.Stop();
                }

                dataGrid_asin.Rows.Clear();
                GlobalData.amazonType = amazon_type.AMAZON_CO_JP;
                crifanLibAmazon.constAmazonDomainUrl = "http://www.amazon.co.jp";
                crifanLibAmazon.RefreshURL();
                GlobalData.modifyRegistry.Write("COUNTRY", "jp");
                checkBox_us.Checked = false;
                RefreshControlData();
            }
        }

        private void checkBox_jp_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void asinDatagrid_sort_compare(object sender, DataGridViewSortCompareEventArgs e)
        {
            int columnNum = e.Column.Index;
            if (columnNum == 7 || columnNum == 8)
            {
                return;
            }
            else if (columnNum == 0 || columnNum == 4 || columnNum == 5)
            {
                float ol = 0;
                float oll = 0;
                var r1 = float.TryParse(Convert.ToString(e.CellValue1), out ol);
                var r2 = float.TryParse(Convert.ToString(e.CellValue2), out oll);
                if (r1 || r2)
                    e.SortResult = ol.CompareTo(oll);

            }
            else
            {
                string xx = Convert.ToString(e.CellValue1);
                string yy = Convert.ToString(e.CellValue2);
                e.SortResult = xx.CompareTo(yy);
            }
            e.Handled = true;
        }
       
    }
}
