using System.Windows.Forms;

namespace AmaCheck.UI
{
    partial class SignOutAlert
    {
        private void InitializeComponent()
        {
            this.label_usage = new System.Windows.Forms.Label();
            this.btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label_usage
            //
            this.label_usage.Location = new System.Drawing.Point(12, 12);
            this.label_usage.Size = new System.Drawing.Size(320, 60);
            //
            // btn_ok
            //
            this.btn_ok.Location = new System.Drawing.Point(257, 80);
            this.btn_ok.Size = new System.Drawing.Size(75, 26);
            this.btn_ok.Text = "OK";
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            //
            // SignOutAlert
            //
            this.AcceptButton = this.btn_ok;
            this.ClientSize = new System.Drawing.Size(344, 118);
            this.Controls.Add(this.label_usage);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "利用期間";
            this.ResumeLayout(false);
        }

        private Label label_usage;
        private Button btn_ok;
    }
}
