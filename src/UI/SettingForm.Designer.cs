using System.Windows.Forms;

namespace AmaCheck.UI
{
    partial class SettingForm
    {
        private void InitializeComponent()
        {
            this.label_descBeforeDays = new System.Windows.Forms.Label();
            this.numericUpDown_descBeforeDays = new System.Windows.Forms.NumericUpDown();
            this.label_fetchPeriod = new System.Windows.Forms.Label();
            this.numericUpDown_fetchPeriod = new System.Windows.Forms.NumericUpDown();
            this.checkBox_isDownloadImage = new System.Windows.Forms.CheckBox();
            this.label_email = new System.Windows.Forms.Label();
            this.textBox_email = new System.Windows.Forms.TextBox();
            this.btn_default = new System.Windows.Forms.Button();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_descBeforeDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_fetchPeriod)).BeginInit();
            this.SuspendLayout();
            //
            // label_descBeforeDays
            //
            this.label_descBeforeDays.Location = new System.Drawing.Point(12, 15);
            this.label_descBeforeDays.Size = new System.Drawing.Size(160, 20);
            this.label_descBeforeDays.Text = "減少2の日数";
            this.numericUpDown_descBeforeDays.Location = new System.Drawing.Point(180, 12);
            this.numericUpDown_descBeforeDays.Minimum = 1;
            this.numericUpDown_descBeforeDays.Maximum = 365;
            //
            // label_fetchPeriod
            //
            this.label_fetchPeriod.Location = new System.Drawing.Point(12, 45);
            this.label_fetchPeriod.Size = new System.Drawing.Size(160, 20);
            this.label_fetchPeriod.Text = "取得期間（日）";
            this.numericUpDown_fetchPeriod.Location = new System.Drawing.Point(180, 42);
            this.numericUpDown_fetchPeriod.Minimum = 1;
            this.numericUpDown_fetchPeriod.Maximum = 365;
            //
            // checkBox_isDownloadImage
            //
            this.checkBox_isDownloadImage.Location = new System.Drawing.Point(12, 72);
            this.checkBox_isDownloadImage.Size = new System.Drawing.Size(250, 24);
            this.checkBox_isDownloadImage.Text = "画像をダウンロードする";
            //
            // label_email
            //
            this.label_email.Location = new System.Drawing.Point(12, 105);
            this.label_email.Size = new System.Drawing.Size(160, 20);
            this.label_email.Text = "メールアドレス";
            this.textBox_email.Location = new System.Drawing.Point(180, 102);
            this.textBox_email.Size = new System.Drawing.Size(220, 20);
            //
            // buttons
            //
            this.btn_default.Location = new System.Drawing.Point(12, 140);
            this.btn_default.Size = new System.Drawing.Size(120, 26);
            this.btn_default.Text = "初期値に戻す";
            this.btn_default.Click += new System.EventHandler(this.btn_default_Click);
            this.btn_ok.Location = new System.Drawing.Point(240, 140);
            this.btn_ok.Size = new System.Drawing.Size(75, 26);
            this.btn_ok.Text = "OK";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            this.btn_cancel.Location = new System.Drawing.Point(325, 140);
            this.btn_cancel.Size = new System.Drawing.Size(75, 26);
            this.btn_cancel.Text = "キャンセル";
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            //
            // SettingForm
            //
            this.AcceptButton = this.btn_ok;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(414, 180);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label_descBeforeDays, this.numericUpDown_descBeforeDays,
            this.label_fetchPeriod, this.numericUpDown_fetchPeriod,
            this.checkBox_isDownloadImage, this.label_email, this.textBox_email,
            this.btn_default, this.btn_ok, this.btn_cancel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "設定";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_descBeforeDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_fetchPeriod)).EndInit();
            this.ResumeLayout(false);
        }

        private Label label_descBeforeDays;
        private NumericUpDown numericUpDown_descBeforeDays;
        private Label label_fetchPeriod;
        private NumericUpDown numericUpDown_fetchPeriod;
        private CheckBox checkBox_isDownloadImage;
        private Label label_email;
        private TextBox textBox_email;
        private Button btn_default;
        private Button btn_ok;
        private Button btn_cancel;
    }
}
