using System;
using System.Windows.Forms;
using AmaCheck.Common;

namespace AmaCheck.UI
{
    /// <summary>
    /// Shows the payment page; result tells whether the user finished (OK) or cancelled.
    /// </summary>
    public partial class PayPal_Web : Form
    {
        public DialogResult result = DialogResult.Cancel;

        public PayPal_Web()
        {
            InitializeComponent();
            webBrowser.Navigate(GlobalData.paypal_url + "&email=" + GlobalData.user_email);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            result = DialogResult.OK;
            Close();
        }
    }
}
