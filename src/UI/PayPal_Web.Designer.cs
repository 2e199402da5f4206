using System.Windows.Forms;

namespace AmaCheck.UI
{
    partial class PayPal_Web
    {
        private void InitializeComponent()
        {
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // webBrowser
            //
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            // panelButtons
            //
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panelButtons.Height = 36;
            this.panelButtons.Controls.Add(this.btn_cancel);
            this.panelButtons.Controls.Add(this.btn_ok);
            this.btn_cancel.Text = "キャンセル";
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_ok.Text = "決済完了";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            //
            // PayPal_Web
            //
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.panelButtons);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PayPal";
            this.ResumeLayout(false);
        }

        private WebBrowser webBrowser;
        private FlowLayoutPanel panelButtons;
        private Button btn_cancel;
        private Button btn_ok;
    }
}
