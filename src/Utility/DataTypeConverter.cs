/*
 * Turns scraped AmazonProductInfo records into the ProductInfo, ASINInfo and recommend rows the
 * grids display, and keeps GlobalData's product list and its ASIN-keyed dictionary in step.
 * appendProductInfo and appendAsinInfo build rows in bulk, numbering each Id from the list's
 * current count plus one. UpdateGlobalProductInfoList updates or appends a single product after a
 * scrape. FBA counts, inventory and decrease figures are worked out from seller lists or read
 * through DBUtility, and are stored as strings. RemoveAsinInfoAndProductList deletes an ASIN's
 * rows, and GetRecommendProductList_UI joins recommend sellers with known products.
 */
using AmaCheck.Common;
using Message = AmaCheck.Common.Message;
using AmaCheck.Core;
using AmaCheck.UI;
using BrightIdeasSoftware;
using static crifanLibAmazon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AmaCheck.Utility
{
    /// <summary>
    /// Holds no state; results go out through ref and out parameters and the lists passed in.
    /// </summary>
    public class DataTypeConverter
    {        
        /// <summary>
        /// Appends one ProductInfo per entry of amazonProductDic, in the dictionary's enumeration
        /// order, and adds or replaces the entry for that ASIN in productInfoDic. Ids continue from
        /// the list count, so with 5 rows already present the first new row gets Id 6.
        /// </summary>
        public static void appendProductInfo(Dictionary<string, AmazonProductInfo> amazonProductDic, 
            ref List<ProductInfo> productInfoList, ref Dictionary<string, ProductInfo> productInfoDic)
        {
            int nOrderNum = productInfoList.Count;
            string sCurrDate;
            DateTime dtAjusted = System.DateTime.Now;
            dtAjusted = dtAjusted.AddDays(-GlobalData.descBeforeDays);
            sCurrDate = dtAjusted.ToString("yyyy/MM/dd");
            foreach (string strKey in amazonProductDic.Keys)
            {
                ProductInfo nProductInfo = new ProductInfo();
                string szFbaCount = "0";
                string szInventory = "0";

                nProductInfo.Id = string.Format("{0}", nOrderNum + 1);
                nProductInfo.AsinCode = amazonProductDic[strKey].asin;
                nProductInfo.ProductName = amazonProductDic[strKey].title;
                nProductInfo.ProductImg = GlobalData.ImagPath + amazonProductDic[strKey].imgUrl;
                nProductInfo.CartCost = amazonProductDic[strKey].cartCost;
                nProductInfo.Category = amazonProductDic[strKey].category;
                // Rank and Review carry display suffixes after the number.
                nProductInfo.Rank = Convert.ToString(amazonProductDic[strKey].rank) + " 位";
                nProductInfo.Review = Convert.ToString(amazonProductDic[strKey].reviewNumber) + " 件";
                nProductInfo.UpdateDate = amazonProductDic[strKey].update_date;
                nProductInfo.Decrease1 = Convert.ToString(amazonProductDic[strKey].decrease1);
                nProductInfo.Decrease2 = Convert.ToString(amazonProductDic[strKey].decrease2);

                // This overload sums over the in-memory seller list. Both strings stay "0" when
                // sellerInfo is null.
                getFbaCountAndInventory(amazonProductDic[strKey], ref szFbaCount, ref szInventory);

                nProductInfo.FbaCount = szFbaCount;
                nProductInfo.InvAmt = szInventory;

                // A product with no FBA seller says so, unless its period has finished.
                if(int.Parse(szFbaCount) ==0)
                {
                    nProductInfo.Status = Message.MSG_NO_HAVE_SELLER;
                }

                // Finished products show the period-finished message and the others with an FBA
                // seller get an empty status.
                if(amazonProductDic[strKey].isFinished)
                {
                    nProductInfo.Status = Message.MSG_FINISH_ACQUISITION_PERIOD;
                }
                else if(int.Parse(szFbaCount) != 0)
                {
                    nProductInfo.Status = "";
                }

                productInfoList.Add(nProductInfo);

                // A repeated ASIN overwrites its dictionary entry, but the list still gains a new
                // row.
                if (!productInfoDic.ContainsKey(nProductInfo.AsinCode))
                {
                    productInfoDic.Add(nProductInfo.AsinCode, nProductInfo);
                }
                else
                {
                    productInfoDic[nProductInfo.AsinCode] = nProductInfo;
                }

                nOrderNum++;
            }
        }

        /// <summary>
        /// Updates the product's row in place when its ASIN is found, otherwise appends a new row.
        /// A row that already exists gets only a failure status when the fetch failed. A new row is
        /// built without checking isSuccessed. Each path that fills a row also writes decrease1 and
        /// decrease2 back into amazonProduct.
        /// </summary>
        public static void UpdateGlobalProductInfoList(
            ref AmazonProductInfo amazonProduct,
            ref List<ProductInfo> productInfoList, ref Dictionary<string, ProductInfo> productInfoDic)
        {
            int nOrderNum = productInfoList.Count;
            string szFbaCount = "0", szInventory = "0";
            string szDecrease1 = "0", szDecrease2 = "0";
            // Date only, in yyyy/MM/dd form, used as UpdateDate.
            string sCurrDate = System.DateTime.Now.ToString("yyyy/MM/dd");

            for (int i = 0; i < productInfoList.Count; i++)
            {
                if (amazonProduct.asin == productInfoList[i].AsinCode)
                {
                    // A failed fetch changes only Status; all other columns keep their previous
                    // values.
                    if (amazonProduct.isSuccessed == false)
                    {
                        productInfoList[i].Status = Message.MSG_FAIL_FETCH;
                    }
                    else
                    {
                        productInfoList[i].AsinCode = amazonProduct.asin;
                        productInfoList[i].ProductName = amazonProduct.title;
                        // The image path is refreshed only when image download is on.
                        if(GlobalData.isDownloadImage) productInfoList[i].ProductImg = GlobalData.ImagPath + amazonProduct.imgUrl;
                        productInfoList[i].CartCost = amazonProduct.cartCost;
                        productInfoList[i].Status = Message.MSG_FINISH_FETCH;
                        productInfoList[i].Rank = Convert.ToString(amazonProduct.rank) + "位";
                        productInfoList[i].Review = Convert.ToString(amazonProduct.reviewNumber) + "件";
                        productInfoList[i].Category = Convert.ToString(amazonProduct.category);
                        productInfoList[i].UpdateDate = sCurrDate;

                        // Uses the in-memory seller list. The counts keep "0" when sellerInfo is
                        // null.
                        getFbaCountAndInventory(amazonProduct, ref szFbaCount, ref szInventory);

                        productInfoList[i].FbaCount = szFbaCount;
                        // Having no FBA seller overrides the finish status set above.
                        if (int.Parse(szFbaCount) == 0)
                            productInfoList[i].Status = Message.MSG_NO_HAVE_SELLER;

                        productInfoList[i].InvAmt = szInventory;                        

                        szDecrease1 = "0";
                        szDecrease2 = "0";

                        // Without a seller list, no lookup is made and both decrease values stay
                        // "0".
                        if (amazonProduct.sellerInfo != null)
                        {
                            DBUtility.retrieveProductDecreaseInfo(amazonProduct, ref szDecrease1, ref szDecrease2);
                        }
                        amazonProduct.decrease1 = int.Parse(szDecrease1);
                        amazonProduct.decrease2 = int.Parse(szDecrease2);

                        productInfoList[i].Decrease1 = szDecrease1;
                        productInfoList[i].Decrease2 = szDecrease2;

                        // The indexer assignment also adds the key if the dictionary lacked it.
                        productInfoDic[amazonProduct.asin] = productInfoList[i];

                    }                    

                    // Only the first row with this ASIN is touched.
                    return;
                }
            }

            ProductInfo newProductInfo = new ProductInfo();            

            // New rows are numbered after the current count, so 12 rows give Id 13.
            newProductInfo.Id = System.Convert.ToString( productInfoList.Count + 1);
            newProductInfo.AsinCode = amazonProduct.asin;
            newProductInfo.ProductName = amazonProduct.title;
            newProductInfo.ProductImg = GlobalData.ImagPath + amazonProduct.imgUrl;
            newProductInfo.CartCost = amazonProduct.cartCost;
            newProductInfo.Status = Message.MSG_FINISH_FETCH;
            newProductInfo.Rank = Convert.ToString(amazonProduct.rank) + "位";
            newProductInfo.Review = Convert.ToString(amazonProduct.reviewNumber) + "件";
            newProductInfo.Category = Convert.ToString(amazonProduct.category);

            // A new row takes its counts from the database overload, which sums only sellers with
            // fba equal to 1.
            getFbaCountAndInventory(amazonProduct.asin, amazonProduct.country, ref szFbaCount, ref szInventory);

            newProductInfo.FbaCount = szFbaCount;
            if (int.Parse(szFbaCount) == 0)
                newProductInfo.Status = Message.MSG_NO_HAVE_SELLER;

            newProductInfo.InvAmt = szInventory;

            szDecrease1 = "0";
            szDecrease2 = "0";

            // Unlike the update path, this lookup runs even when sellerInfo is null.
            DBUtility.retrieveProductDecreaseInfo(amazonProduct, ref szDecrease1, ref szDecrease2);

            amazonProduct.decrease1 = int.Parse(szDecrease1);
            amazonProduct.decrease2 = int.Parse(szDecrease2);

            newProductInfo.Decrease1 = szDecrease1;
            newProductInfo.Decrease2 = szDecrease2;

            newProductInfo.UpdateDate = sCurrDate;

            // The dictionary is written first, so if Add throws on an existing key the list is
            // left unchanged.
            productInfoDic.Add(newProductInfo.AsinCode, newProductInfo);
            productInfoList.Add(newProductInfo);
        }

        /// <summary>
        /// Sums fba and inv over every seller, including inventory from non-FBA sellers. For
        /// example, fba 1, 0, 1 with inv 4, 7, 2 gives "2" and "13".
        /// </summary>
        public static void getFbaCountAndInventory(AmazonProductInfo productInfo, ref string fbaCount, ref string inventory)
        {
            int nFbaCnt = 0;
            int nInventory = 0;
            int nSellerCount = 0;

            // When the list is null, the ref strings keep the values the caller passed in.
            if (productInfo.sellerInfo!= null)
            {
                nSellerCount = productInfo.sellerInfo.Count;
                for (int i = 0; i < nSellerCount; i++)
                {
                    nFbaCnt += productInfo.sellerInfo[i].fba;
                    nInventory += productInfo.sellerInfo[i].inv;
                }

                fbaCount = string.Format("{0}", nFbaCnt);
                inventory = string.Format("{0}", nInventory);
            }
        }

        /// <summary>
        /// Reads the current seller rows for this ASIN and country from the database and sums only
        /// rows whose fba is 1. For example, fba 1, 0, 1 with inv 4, 7, 2 gives "2" and "6".
        /// </summary>
        public static void getFbaCountAndInventory(string asin, string country, ref string fbaCount, ref string inventory)
        {
            int nFbaCnt = 0;
            int nInventory = 0;
            int nSellerCount = 0;

            List<productSellerInfo> sellerInfoList;

            DBUtility.retrieveSellerInfoListByAsin_now(asin, country, out sellerInfoList);

            if (sellerInfoList != null)
            {
                nSellerCount = sellerInfoList.Count;
                for (int i = 0; i < nSellerCount; i++)
                {
                    if (sellerInfoList[i].fba == 1)
                    {
                        nFbaCnt += sellerInfoList[i].fba;
                        nInventory += sellerInfoList[i].inv;
                    }
                }

                fbaCount = string.Format("{0}", nFbaCnt);
                inventory = string.Format("{0}", nInventory);
            }
        }

        /// <summary>
        /// Appends one ASINInfo per dictionary entry without checking whether the ASIN is already
        /// in the list.
        /// </summary>
        public static void appendAsinInfo(Dictionary<string, AmazonProductInfo> amazonProductDic, ref List<ASINInfo> asinInfoList)
        {
            int nOrderNum = asinInfoList.Count;
            foreach (string strKey in amazonProductDic.Keys)
            {
                ASINInfo nAsinInfo = new ASINInfo();
                nAsinInfo.Id = string.Format("{0}", nOrderNum + 1);
                nAsinInfo.AsinCode = amazonProductDic[strKey].asin;
                nAsinInfo.ProductName = amazonProductDic[strKey].title;                
                nAsinInfo.CartCost = amazonProductDic[strKey].cartCost;
                // A rank of 0 is shown as an empty cell.
                nAsinInfo.Rank = amazonProductDic[strKey].rank == 0 ? "" : Convert.ToString(amazonProductDic[strKey].rank);
                nAsinInfo.m_regDate = amazonProductDic[strKey].create_date;
                nAsinInfo.AcquisitionPeriod = string.Format("{0}", amazonProductDic[strKey].fetch_period);
                nAsinInfo.m_finishStatus = amazonProductDic[strKey].isFinished;
                nAsinInfo.m_country = amazonProductDic[strKey].country;

                asinInfoList.Add(nAsinInfo);

                nOrderNum++;
            }
        }

        /// <summary>
        /// Adds only products whose ASIN is not yet in amazonProductDic, registering each one in
        /// both the dictionary and asinInfoList. addedAsinList returns just the new rows. A later
        /// duplicate in amazonProductList is skipped because the first copy is already in the
        /// dictionary.
        /// </summary>
        public static void appendAsinInfo(List<AmazonProductInfo> amazonProductList, ref Dictionary<string, AmazonProductInfo> amazonProductDic, ref List<ASINInfo> asinInfoList, out List<ASINInfo> addedAsinList)
        {
            int nOrderNum = asinInfoList.Count;
            addedAsinList = new List<ASINInfo>();

            for (int i = 0;  i < amazonProductList.Count; i ++)
            {
                if (!amazonProductDic.ContainsKey(amazonProductList[i].asin))
                {
                    // The registration date is today, not the product's create_date.
                    string regDate = DateTime.Now.ToString("yyyy/MM/dd");
                    amazonProductDic.Add(amazonProductList[i].asin, amazonProductList[i]);
                    ASINInfo nAsinInfo = new ASINInfo();
                    nAsinInfo.Id = string.Format("{0}", nOrderNum + 1);
                    nAsinInfo.AsinCode = amazonProductList[i].asin;
                    nAsinInfo.ProductName = amazonProductList[i].title;
                    nAsinInfo.m_regDate = regDate;
                    nAsinInfo.AcquisitionPeriod = string.Format("{0}", amazonProductList[i].fetch_period);
                    nAsinInfo.m_finishStatus = amazonProductList[i].isFinished;
                    nAsinInfo.m_country = amazonProductList[i].country;

                    asinInfoList.Add(nAsinInfo);
                    addedAsinList.Add(nAsinInfo);

                    nOrderNum++;
                }
            }
        }

        /// <summary>
        /// Removes the first ASINInfo and the first ProductInfo with this ASIN, if present.
        /// productInfoDic and the remaining Ids are not changed.
        /// </summary>
        public static void RemoveAsinInfoAndProductList(string szAsin, ref List<ASINInfo> asinList, ref List<ProductInfo> productList)
        {
            for (int i = 0; i < asinList.Count; i++)
            {
                if (asinList[i].AsinCode == szAsin)
                {
                    ASINInfo removedAsins = asinList[i];
                    // The loop breaks right after the removal, so the shifted indices are never
                    // read.
                    asinList.Remove(removedAsins);
                    break;
                }
            }

            for (int i = 0; i < productList.Count; i++)
            {
                if (productList[i].AsinCode == szAsin)
                {
                    ProductInfo productInfo = productList[i];
                    productList.Remove(productInfo);
                    return;
                }
            }
        }
        /// <summary>
        /// Builds one UI row per recommend entry whose ASIN is in productInfoDic and appends it
        /// without clearing the target list. Id is the entry's position in the source list plus
        /// one, so skipped entries leave gaps: if entry 2 is skipped, the rows get Ids 1 and 3.
        /// </summary>
        public static void GetRecommendProductList_UI(List<RecommentSellerProduct> recommendSellerProductlist, Dictionary<string, ProductInfo> productInfoDic, ref List<RecommentSellerProduct_UI> remcomendSellerProduct_UI_List, amazon_type amazonType)
        {
            for (int recommendProduct = 0; recommendProduct < recommendSellerProductlist.Count; recommendProduct ++)
            {
                RecommentSellerProduct_UI recommend_UI = new RecommentSellerProduct_UI();

                if (!productInfoDic.ContainsKey(recommendSellerProductlist[recommendProduct].asin)) continue;

                ProductInfo productInfo = productInfoDic[recommendSellerProductlist[recommendProduct].asin];
                recommend_UI.Id = Convert.ToString(recommendProduct + 1);
                recommend_UI.Seller_id = recommendSellerProductlist[recommendProduct].seller_id;
                recommend_UI.Seller_name = recommendSellerProductlist[recommendProduct].seller_name;
                recommend_UI.Seller_feedback = recommendSellerProductlist[recommendProduct].seller_feedback;
                recommend_UI.CartCost = recommendSellerProductlist[recommendProduct].price;
                recommend_UI.InvAmt = recommendSellerProductlist[recommendProduct].inv;
                recommend_UI.SetProductInfo(productInfo);

                string country = string.Empty;
                // Country code for the decrease lookup. Any amazon type other than these two
                // passes an empty string.
                if (amazonType == amazon_type.AMAZON_CO_JP)
                {
                    country = "jp";
                }
                else if (amazonType == amazon_type.AMAZON_COM)
                {
                    country = "us";
                }

                // The decrease figures for this seller and ASIN are written straight into the
                // row's fields.
                DBUtility.retrieveProductDecreaseInfo(recommend_UI.AsinCode, recommend_UI.Seller_id, country, ref recommend_UI.m_decrease1, ref recommend_UI.m_decrease2);
                

                remcomendSellerProduct_UI_List.Add(recommend_UI);
            }
        }
        
    }
}
