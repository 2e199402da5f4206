/*
 * Fills a window once, in the constructor, for one fetched product. A header label shows its main
 * fields, and the seller table lists each current seller with two drop counts read from the
 * database. The daily table spans the last fetchPeriod days and joins two database queries by
 * date: each ranking row gets the FBA count of the same day. Nothing refreshes after the window
 * opens.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AmaCheck.Common;
using Message = AmaCheck.Common.Message;
using AmaCheck.Utility;

namespace AmaCheck.UI
{
    /// <summary>
    /// One product: its data, its sellers with their drops, and its daily rank, price and FBA count
    /// over the fetch period.
    /// </summary>
    public partial class DetailForm : Form
    {
        public DetailForm(AmazonProductInfo productInfo)
        {
            InitializeComponent();

            Text = Message.MSG_DETAIL + " " + productInfo.asin;
            label_product.Text = string.Format("商品名: {0}\nASIN: {1}\nカート価格: {2}\nランキング: {3}\nカテゴリ: {4}\nレビュー数: {5}",
                productInfo.title, productInfo.asin, productInfo.cartCost, productInfo.rank, productInfo.category, productInfo.reviewNumber);

            // A product with no seller list leaves the seller table empty.
            if (productInfo.sellerInfo != null)
            {
                foreach (crifanLibAmazon.productSellerInfo seller in productInfo.sellerInfo)
                {
                    // These defaults are what show when the lookup leaves the ref values
                    // unchanged.
                    string decrease1 = "0";
                    string decrease2 = "0";
                    DBUtility.retrieveProductDecreaseInfo(productInfo.asin, seller.id, productInfo.country, ref decrease1, ref decrease2);
                    listView_seller.Items.Add(new ListViewItem(new string[] {
                        seller.id, seller.name, seller.price.ToString(), seller.fba == 1 ? "FBA" : "", seller.inv.ToString(), decrease1, decrease2 }));
                }
            }

            string endDate = DateTime.Now.ToString("yyyy/MM/dd");
            // The period runs from today minus fetchPeriod days up to today, for example the last
            // 30 days when fetchPeriod is 30.
            string startDate = DateTime.Now.AddDays(-GlobalData.fetchPeriod).ToString("yyyy/MM/dd");
            List<ProductInfo> rankList;
            List<ProductInfo> fbaList;
            DBUtility.GetProductRankInfo(productInfo.asin, productInfo.country, startDate, endDate, out rankList);
            DBUtility.GetProductFBAInfo(productInfo.asin, startDate, endDate, out fbaList);
            // Only days with a ranking row are listed, so an FBA row for a day with no ranking row
            // never shows.
            foreach (ProductInfo day in rankList)
            {
                // Rows pair only when both lists carry equal UpdateDate values; a day with no
                // matching FBA row shows 0.
                ProductInfo fbaDay = fbaList.Find(f => f.UpdateDate == day.UpdateDate);
                listView_daily.Items.Add(new ListViewItem(new string[] {
                    day.UpdateDate, day.Rank, day.CartCost, fbaDay == null ? "0" : fbaDay.FbaCount }));
            }
        }
    }
}
