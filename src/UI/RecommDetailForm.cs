using System.Collections.Generic;
using System.Windows.Forms;
using AmaCheck.Common;
using AmaCheck.Utility;

namespace AmaCheck.UI
{
    /// <summary>
    /// A seller's sale performance: the products it offered on the latest day, with their drops.
    /// </summary>
    public partial class RecommDetailForm : Form
    {
        public RecommDetailForm(string sellerId)
        {
            InitializeComponent();

            Text = "販売実績 " + sellerId;
            List<ProductInfo> productList = new List<ProductInfo>();
            DBUtility.retrieveProductInfoListBySellerID(sellerId, ref productList);
            foreach (ProductInfo product in productList)
            {
                listView_product.Items.Add(new ListViewItem(new string[] {
                    product.Id, product.AsinCode, product.ProductName, product.Decrease1, product.Decrease2 }));
            }
        }
    }
}
