/*
 * Defines the data gathered for one product page: text fields, counts, seller and rank lists,
 * image and keyword arrays, a price and flags. It also holds a small seller record and a default
 * fetch period constant. The constructor empties the text fields and zeroes the counts.
 */
using System;
using System.Collections.Generic;

namespace AmaCheck.Common
{
    public class SellerDescInfo
    {
        public String seller_id = String.Empty;
        public String seller_name = String.Empty;
        public Int32 m_decs = 0;
    }

    public class AmazonProductInfo
    {
        /// <summary>
        /// Starts true from its initializer, and the constructor does not reset it, so only an
        /// explicit write marks a failure.
        /// </summary>
        public bool isSuccessed = true;
        public string url;
        public string asin;
        public string title;
        public string cartCost;
        public string description;
        public string imgUrl;
        public int reviewNumber;
        public int rank;
        public string category;              // composite string list by '>'
        /// <summary>
        /// Both lists stay null after construction until a scrape assigns them.
        /// </summary>
        public List<crifanLibAmazon.productSellerInfo> sellerInfo;
        public List<crifanLibAmazon.productBestRank> sellerRankList;
        public string create_date;
        public string update_date;
        public string country;
        public int fetch_period;
        public bool isFinished;
        public int decrease1;
        public int decrease2;
        public string[] bulletArr;
        public string[] imgUrlArr;
        public string[] keywordFieldArr;
        public float cheapestPrice;
        public bool isOneSellerIsAmazon;
        public bool isBestSeller;

        public AmazonProductInfo()
        {
            //  initliaze the product info
            url = "";
            asin = "";
            title = "";
            cartCost = "";
            description = "";
            imgUrl = "";
            reviewNumber = 0;
            rank = 0;
            category = "";
            sellerInfo = null;
            sellerRankList = null;
            create_date = "";
            update_date = "";
            decrease1 = 0;
            decrease2 = 0;
            country = "";
        }
    }

    public static class AmazonConst
    {
        /// <summary>
        /// Same 30 that GlobalData.fetchPeriod starts with, but the two are separate fields.
        /// </summary>
        public static int defaultFetchPeriod = 30;
    }
}
