/*
 * Holds one row for a recommended-seller grid, combining seller id, name and feedback with the
 * product columns used by ProductInfo. Every field starts empty except m_status. SetProductInfo
 * copies the product-side values from a ProductInfo and leaves the seller values, inventory, cost
 * and decreases for the caller to fill.
 */
using System;

namespace AmaCheck.Common
{
    public class RecommentSellerProduct_UI
    {
        private String m_id = String.Empty;
        /// <summary>
        /// The seller fields drop the m_ prefix and are exposed through Seller_id, Seller_name and
        /// Seller_feedback.
        /// </summary>
        private string seller_id = String.Empty;
        private string seller_name = String.Empty;
        private string seller_feedback = String.Empty;
        private string m_asinCode = String.Empty;
        private string m_productImg = String.Empty;
        private string m_productName = String.Empty;
        private string m_fbaCount = String.Empty;
        private string m_invAmt = String.Empty;
        private string m_category = String.Empty;
        private string m_rank = String.Empty;
        private string m_review = String.Empty;
        private string m_cartCost = String.Empty;
        /// <summary>
        /// Unlike the other backing fields, the two decrease fields are public and can be set
        /// without going through Decrease1 or Decrease2.
        /// </summary>
        public string m_decrease1 = String.Empty;
        public string m_decrease2 = String.Empty;
        private string m_updateDate = String.Empty;
        /// <summary>
        /// Has no initializer, so Status reads null until it is set directly or through
        /// SetProductInfo.
        /// </summary>
        private string m_status;

        public String Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Seller_id
        {
            get { return seller_id; }
            set { seller_id = value; }
        }
        public string Seller_name
        {
            get { return seller_name; }
            set { seller_name = value; }
        }
        public string Seller_feedback
        {
            get { return seller_feedback; }
            set { seller_feedback = value; }
        }
        public string AsinCode
        {
            get { return m_asinCode; }
            set { m_asinCode = value; }
        }

        public string ProductImg
        {
            get { return m_productImg; }
            set { m_productImg = value; }
        }

        public string ProductName
        {
            get { return m_productName; }
            set { m_productName = value; }
        }

        public string FbaCount
        {
            get { return m_fbaCount; }
            set { m_fbaCount = value; }
        }

        public string InvAmt
        {
            get { return m_invAmt; }
            set { m_invAmt = value; }
        }

        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        public string Rank
        {
            get { return m_rank; }
            set { m_rank = value; }
        }

        public string Review
        {
            get { return m_review; }
            set { m_review = value; }
        }

        public string CartCost
        {
            get { return m_cartCost; }
            set { m_cartCost = value; }
        }

        public string Decrease1
        {
            get { return m_decrease1; }
            set { m_decrease1 = value; }
        }

        public string Decrease2
        {
            get { return m_decrease2; }
            set { m_decrease2 = value; }
        }

        public string UpdateDate
        {
            get { return m_updateDate; }
            set { m_updateDate = value; }
        }

        public string Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        /// <summary>
        /// Copies ASIN, image, name, FBA count, category, rank, review, update date and status. Id,
        /// the seller fields, InvAmt, CartCost and both decrease values keep what they held, so a
        /// row built this way needs those set separately. A null productInfo throws
        /// NullReferenceException on the first read.
        /// </summary>
        public void SetProductInfo(ProductInfo productInfo)
        {
            m_asinCode = productInfo.AsinCode;
            m_productImg = productInfo.ProductImg;
            m_productName = productInfo.ProductName;
            m_fbaCount = productInfo.FbaCount;
            m_category = productInfo.Category;
            m_rank = productInfo.Rank;
            m_review = productInfo.Review;
            m_updateDate = productInfo.UpdateDate;
            m_status = productInfo.Status; ;
        }
    }
}
