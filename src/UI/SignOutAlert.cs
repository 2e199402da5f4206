using System.Windows.Forms;

namespace AmaCheck.UI
{
    /// <summary>
    /// Tells the usage period of each store that the sign-in check found.
    /// </summary>
    public partial class SignOutAlert : Form
    {
        public SignOutAlert(bool japan, bool america, string usageJapan, string usageAmerica)
        {
            InitializeComponent();

            if (japan)
                label_usage.Text += "日本: 利用期間 " + usageJapan + "\n";
            if (america)
                label_usage.Text += "アメリカ: 利用期間 " + usageAmerica + "\n";
        }
    }
}
