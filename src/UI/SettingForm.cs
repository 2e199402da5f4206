using System;
using System.Windows.Forms;
using AmaCheck.Common;

namespace AmaCheck.UI
{
    /// <summary>
    /// Shows and changes the decrease days, the fetch period, the image download and the e-mail.
    /// OK puts them in force and stores them in the registry, from where the start reads them back.
    /// </summary>
    public partial class SettingForm : Form
    {
        public SettingForm()
        {
            InitializeComponent();
            ShowSettings(GlobalData.descBeforeDays, GlobalData.fetchPeriod, GlobalData.isDownloadImage);
            textBox_email.Text = GlobalData.user_email;
        }

        /// <summary>
        /// Puts the stored settings in force; a setting never stored keeps its current value.
        /// </summary>
        public static void ReadSettings()
        {
            int days;
            bool isDownloadImage;
            if (int.TryParse(GlobalData.modifyRegistry.Read("DESC_BEFORE_DAYS"), out days))
                GlobalData.descBeforeDays = days;
            if (int.TryParse(GlobalData.modifyRegistry.Read("FETCH_PERIOD"), out days))
                GlobalData.fetchPeriod = days;
            if (bool.TryParse(GlobalData.modifyRegistry.Read("IS_DOWNLOAD_IMAGE"), out isDownloadImage))
                GlobalData.isDownloadImage = isDownloadImage;
            GlobalData.user_email = GlobalData.modifyRegistry.Read("EMAIL") ?? GlobalData.user_email;
        }

        private void ShowSettings(int descBeforeDays, int fetchPeriod, bool isDownloadImage)
        {
            numericUpDown_descBeforeDays.Value = descBeforeDays;
            numericUpDown_fetchPeriod.Value = fetchPeriod;
            checkBox_isDownloadImage.Checked = isDownloadImage;
        }

        private void btn_default_Click(object sender, EventArgs e)
        {
            ShowSettings(GlobalData.defualt_descBeforeDays, GlobalData.defualt_fetchPeriod, GlobalData.defualt_isDownloadImage);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            GlobalData.descBeforeDays = (int)numericUpDown_descBeforeDays.Value;
            GlobalData.fetchPeriod = (int)numericUpDown_fetchPeriod.Value;
            GlobalData.isDownloadImage = checkBox_isDownloadImage.Checked;
            GlobalData.user_email = textBox_email.Text.Trim();

            GlobalData.modifyRegistry.Write("DESC_BEFORE_DAYS", GlobalData.descBeforeDays.ToString());
            GlobalData.modifyRegistry.Write("FETCH_PERIOD", GlobalData.fetchPeriod.ToString());
            GlobalData.modifyRegistry.Write("IS_DOWNLOAD_IMAGE", GlobalData.isDownloadImage.ToString());
            GlobalData.modifyRegistry.Write("EMAIL", GlobalData.user_email);

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
