using System.Windows.Forms;

namespace AmaCheck.UI
{
    partial class DetailForm
    {
        private void InitializeComponent()
        {
            this.label_product = new System.Windows.Forms.Label();
            this.listView_seller = new System.Windows.Forms.ListView();
            this.listView_daily = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            //
            // label_product
            //
            this.label_product.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_product.Height = 100;
            this.label_product.UseMnemonic = false;
            //
            // listView_seller
            //
            this.listView_seller.Dock = System.Windows.Forms.DockStyle.Top;
            this.listView_seller.Height = 200;
            this.listView_seller.View = System.Windows.Forms.View.Details;
            this.listView_seller.FullRowSelect = true;
            foreach (string header in new string[] { "Seller ID", "店名", "価格", "FBA", "在庫数", "減少1", "減少2" })
                this.listView_seller.Columns.Add(header, 100);
            //
            // listView_daily
            //
            this.listView_daily.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_daily.View = System.Windows.Forms.View.Details;
            this.listView_daily.FullRowSelect = true;
            foreach (string header in new string[] { "日付", "ランキング", "カート価格", "FBA数" })
                this.listView_daily.Columns.Add(header, 120);
            //
            // DetailForm
            //
            this.ClientSize = new System.Drawing.Size(720, 520);
            this.Controls.Add(this.listView_daily);
            this.Controls.Add(this.listView_seller);
            this.Controls.Add(this.label_product);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private Label label_product;
        private ListView listView_seller;
        private ListView listView_daily;
    }
}
