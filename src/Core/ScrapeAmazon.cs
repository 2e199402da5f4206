// for LOG
using NLog;

// others
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows.Forms;

// programme used class
using AmaCheck.Common;
using AmaCheck.Utility.API;

namespace AmaCheck.Core
{
    /// <summary>
    /// Fetches product and seller pages through crifanLibAmazon and turns them into
    /// AmazonProductInfo records. The target country is switched on crifanLibAmazon's static domain
    /// before each product lookup.
    /// </summary>
    public class ScrapeAmazon
    {   public crifanLib crl;
        public crifanLibAmazon amazonLib;

        public ScrapeAmazon()
        {
            // set crifan lib rule
            setRule();
            // Hands over GlobalData.gLogger, so GlobalData.Initialize has to run before this
            // constructor, or the library receives null.
            amazonLib = new crifanLibAmazon(GlobalData.gLogger);
            // crl is taken from amazonLib rather than created here, so both fetch pages through
            // the same helper.
            crl = amazonLib.crl;
        }
        private void setRule()
        {
        }

        /// <summary>
        /// Returns the result of extractProductInfo. productInfo is always a new object, even when
        /// the result is false.
        /// </summary>
        public bool checkAndExtractForSingleProduct(SearchAsin productAsin, out AmazonProductInfo productInfo)
        {
            bool ret = true;
            productInfo = new AmazonProductInfo();
            // replace base url for different country
            if (productAsin.country == "jp")
            {
                // The domain is static, so it also governs every URL built afterwards, including
                // the seller URL in checkAndExtractForSingleSeller. RefreshURL runs before the Gp
                // URLs below are read. Any country other than "jp" or "us" leaves the domain as
                // last set and productInfo.country empty.
                crifanLibAmazon.constAmazonDomainUrl = "https://www.amazon.co.jp";
                crifanLibAmazon.RefreshURL();
                productInfo.country = "jp";
            }
            else if (productAsin.country == "us")
            {
                crifanLibAmazon.constAmazonDomainUrl = "https://www.amazon.com";
                crifanLibAmazon.RefreshURL();
                productInfo.country = "us";
            }
            string productUrl = crifanLibAmazon.constAmazonGpProductUrl + productAsin.asin;
            // For country "us" and ASIN A, productUrl is constAmazonGpProductUrl followed by A.
            // This URL is constAmazonGpOfferListingUrl, then A, then "/ref=olp_tab_all".
            string usedAndNewUrl = crifanLibAmazon.constAmazonGpOfferListingUrl + productAsin.asin + "/ref=olp_tab_all";
            GlobalData.gLogger.Info("+VALID+ Product=" + productUrl);
            // extract product info
            ret = extractProductInfo(productAsin.asin, productUrl, usedAndNewUrl, ref productInfo);
            return ret;
        }

        ///////////////////////////////////////////////////////////////////////

        private bool extractProductInfo(string productAsin, string productUrl, string usedAndNewUrl, ref AmazonProductInfo productInfo)
        {
            // Fills productInfo in place. The product page supplies the title, cost, review count
            // and best-seller ranks, and the offer-listing URL supplies the sellers and the image
            // URL.
            GlobalData.gLogger.Info("Extracting info for " + productUrl);
            bool ret = true;

            // assign parameter
            productInfo.asin = productAsin;
            productInfo.url = productUrl;
            // cheapestPrice starts at float.MaxValue and isOneSellerIsAmazon at false; nothing in
            // this method changes either.
            productInfo.cheapestPrice = float.MaxValue;
            productInfo.isOneSellerIsAmazon = false;
            
            AWS awsTool = new AWS();

            // get product page, analyze
            bool getStatus = true;
            string gpProductHtml = crl.getUrlRespHtml_multiTry(productUrl, ref getStatus);
            // An empty page or a failed fetch status stops the whole extraction. This is the only
            // path here that sets isSuccessed to false.
            if ((gpProductHtml == String.Empty)||(!getStatus))
            {
                productInfo.isSuccessed = false;
                return false;
            }

            // Objects from checkAndExtractForSingleProduct arrive with an empty title and cost, so
            // these extractions always run for them; a reused object keeps its earlier values.
            if (productInfo.title == String.Empty)
            {
                productInfo.title = amazonLib.extractProductTitle(gpProductHtml);
                GlobalData.gLogger.Info("Title=" + productInfo.title);
            }
            if (productInfo.cartCost == String.Empty)
            {
                productInfo.cartCost = amazonLib.extractProductCost(gpProductHtml);
                GlobalData.gLogger.Info("Cost=" + productInfo.cartCost);
            }
            if ((productInfo.title == string.Empty) || (productInfo.cartCost == string.Empty))
            {
                // Called only when the title or the cost is still empty after page parsing.
                awsTool.awsItemLookup(ref productInfo);
            }

            List<crifanLibAmazon.productSellerInfo> allSellerList;
            // get all sllers
            if (amazonLib.extractAllSellerInfo(productAsin, usedAndNewUrl, out allSellerList, ref productInfo.imgUrl))
            {
                // Only a non-empty list is stored. A true result with no sellers is logged,
                // sellerInfo stays null, and extraction continues.
                if ((allSellerList != null) && (allSellerList.Count > 0))
                {
                    productInfo.sellerInfo = allSellerList;
                }
                else
                {
                    GlobalData.gLogger.Info(String.Format(
                        "Omit this {0} for found seller info but is invalid for {1} ",
                        productUrl, usedAndNewUrl)); 
                }
            }
            else
            {
                // A false result from the seller step ends extraction with false, while
                // isSuccessed is left true.
                GlobalData.gLogger.Info(String.Format(
                    "Omit this {0} for not found seller info for {1} ",
                    productUrl, usedAndNewUrl));
                return false;
            }

            productInfo.reviewNumber = amazonLib.extractProductReviewNumber("", gpProductHtml);
            GlobalData.gLogger.Info("ReviewNumber=" + productInfo.reviewNumber);

            // isBestSeller turns true only when the rank list is non-empty. Otherwise
            // sellerRankList stays null, the flag stays false, and only log lines are written.
            List<crifanLibAmazon.productBestRank> bestRankList = amazonLib.extractProductBestSellerRankList("", gpProductHtml);
            if ((bestRankList != null) && (bestRankList.Count > 0))
            {
                productInfo.sellerRankList = bestRankList;
                productInfo.isBestSeller = true;
                GlobalData.gLogger.Info("Is BestSeller=" + productInfo.isBestSeller.ToString());
            }
            else
            {
                GlobalData.gLogger.Debug(" or count not > 0 : " + (bestRankList == null ? "null" : bestRankList.ToString()));
                GlobalData.gLogger.Info(
                    String.Format("Omit this {0} for bestSellerRankList is empty", productUrl)
                    );
            }

            // ret is never changed from true, so reaching this point means success.
            return ret;
        }

        ////////////////////////////////////////////////////////////////////
        public bool checkAndExtractForSingleSeller(DataGridView sellerAsinGrid, String sellerID)
        {
            // Builds the seller page URL from the domain currently set, which is whichever country
            // the last product lookup chose, and passes the grid to extractASINListFromSellerURL.
            // The method returns true whatever the extraction yields.
            bool ret = true;

            string sellerIdUrl = crifanLibAmazon.constAmazonDomainUrl + "/gp/aag/main?ie=UTF8&seller=" + sellerID;

            List<string> productAsinList = amazonLib.extractASINListFromSellerURL(sellerID, sellerIdUrl, sellerAsinGrid);

            return ret;
        }

    }

}
