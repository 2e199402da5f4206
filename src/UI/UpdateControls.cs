using System.Collections.Generic;
using System.Windows.Forms;
using AmaCheck.Common;
using Message = AmaCheck.Common.Message;
using BrightIdeasSoftware;

namespace AmaCheck.UI
{
    /// <summary>
    /// Shows the shared lists in the main window's views. The fetch threads call these too, so each
    /// one runs on the thread of the control it changes.
    /// </summary>
    public class UpdateControls
    {
        private static void OnControlThread(Control control, MethodInvoker action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        public static void UpdateProductListView_changeData(ObjectListView olv, List<ProductInfo> productInfoList)
        {
            OnControlThread(olv, () => olv.SetObjects(productInfoList));
        }

        /// <summary>
        /// Marks every product whose fetch period has not ended as being fetched.
        /// </summary>
        public static void UpdateProductListViewAllStatus(ObjectListView olv)
        {
            OnControlThread(olv, () =>
            {
                foreach (ProductInfo productInfo in olv.Objects)
                {
                    if (productInfo.Status != Message.MSG_FINISH_ACQUISITION_PERIOD)
                        productInfo.Status = Message.MSG_NON_FINISH_ACQUISITION_PERIOD;
                }
                olv.SetObjects(olv.Objects);
            });
        }

        public static void UpdateRecommendProductListView(ObjectListView olv, List<RecommentSellerProduct_UI> recommendProductList)
        {
            OnControlThread(olv, () => olv.SetObjects(recommendProductList));
        }

        /// <summary>
        /// Shows a fetched product's name, price, rank and status in its row of the ASIN grid.
        /// </summary>
        public static void UpdateAsinListView_changeData(DataGridView asinGrid, AmazonProductInfo productInfo)
        {
            OnControlThread(asinGrid, () =>
            {
                for (int i = 0; i < asinGrid.RowCount - 1; i++)
                {
                    if ((string)asinGrid[2, i].Value == productInfo.asin)
                    {
                        asinGrid[3, i].Value = productInfo.title;
                        asinGrid[4, i].Value = productInfo.cartCost;
                        asinGrid[5, i].Value = productInfo.rank == 0 ? "" : productInfo.rank.ToString();
                        asinGrid[8, i].Value = Message.MSG_FINISH_FETCH;
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Appends one ASIN grid row per entry; the selection box starts unchecked.
        /// </summary>
        public void UpdateAsinListView(DataGridView asinGrid, List<ASINInfo> asinInfoList)
        {
            OnControlThread(asinGrid, () =>
            {
                foreach (ASINInfo asinInfo in asinInfoList)
                {
                    asinGrid.Rows.Add(asinInfo.Id, false, asinInfo.AsinCode, asinInfo.ProductName, asinInfo.CartCost, asinInfo.Rank,
                        asinInfo.RegDate, Message.MSG_RESTART_ACQUISITION,
                        asinInfo.FinishStatus ? Message.MSG_FINISH_ACQUISITION_PERIOD : Message.MSG_NON_FINISH_ACQUISITION_PERIOD,
                        asinInfo.AcquisitionPeriod);
                }
            });
        }
    }
}
