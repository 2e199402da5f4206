using System.Windows.Forms;

namespace AmaCheck.UI
{
    partial class RecommDetailForm
    {
        private void InitializeComponent()
        {
            this.listView_product = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            //
            // listView_product
            //
            this.listView_product.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_product.View = System.Windows.Forms.View.Details;
            this.listView_product.FullRowSelect = true;
            foreach (string header in new string[] { "No", "ASIN", "商品名", "減少1", "減少2" })
                this.listView_product.Columns.Add(header, 120);
            //
            // RecommDetailForm
            //
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.listView_product);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private ListView listView_product;
    }
}
