/*
 * Holds one row of the product grid as strings: id, ASIN, image, name, FBA count, inventory,
 * category, rank, review, cart cost, two decrease values, update date, status and a description.
 * Three constructors fill it: an empty one, one taking eleven values, and a copy constructor.
 * Every value is then read and written through a plain get/set property.
 */
using System;

namespace AmaCheck.Common
{
    public class ProductInfo
    {
        /// <summary>
        /// Every value is text, counts and prices included, so callers must parse FbaCount, InvAmt
        /// or CartCost before doing arithmetic on them.
        /// </summary>
        private String m_id;
        private string m_asinCode;
        private string m_productImg;
        private string m_productName;
        private string m_fbaCount;
        private string m_invAmt;
        private string m_category;
        private string m_rank;
        private string m_review;
        private string m_cartCost;
        private string m_decrease1;
        private string m_decrease2;
        private string m_updateDate;
        private string m_status;
        private string m_desc;

        //////////////////////////////////////////////////////////////////////

        // assignment function
        public ProductInfo()
        {
            // Every field except m_desc starts as an empty string, so Desc reads null until
            // assigned.
            m_id = String.Empty;
            m_asinCode = String.Empty;
            m_productImg = String.Empty;
            m_productName = String.Empty;
            m_fbaCount =  String.Empty;
            m_invAmt = String.Empty;
            m_cartCost = String.Empty;
            m_category = String.Empty;
            m_rank = String.Empty;
            m_review = String.Empty;
            m_decrease1 = String.Empty;
            m_decrease2 = String.Empty;
            m_updateDate = String.Empty;
            m_status = String.Empty;
        }

        /// <summary>
        /// Category, Rank, Review and Desc are not among the parameters and stay null, so set them
        /// through their properties afterwards. Parameter names equal field names, so "this." is
        /// what selects the field.
        /// </summary>
        public ProductInfo(string m_id,
            string m_asinCode, string m_productImg,
            string m_productName, string m_fbaCount,
            string m_invAmt, string m_cartCost,
            string m_decrease1, string m_decrease2,
            string m_updateDate, string m_status)
        {
            this.m_id = m_id;
            this.m_asinCode = m_asinCode;
            this.m_productImg = m_productImg;
            this.m_productName = m_productName;
            this.m_fbaCount = m_fbaCount;
            this.m_invAmt = m_invAmt;
            this.m_cartCost = m_cartCost;
            this.m_decrease1 = m_decrease1;
            this.m_decrease2 = m_decrease2;
            this.m_updateDate = m_updateDate;
            this.m_status = m_status;
        }

        // assignment function when copy
        public ProductInfo(ProductInfo other)
            : base()
        {
            // Copies all fifteen fields, including the four that the eleven-value constructor
            // skips. Strings are immutable, so the shared references act as copies. A null other
            // throws NullReferenceException.
            this.m_id = other.m_id;
            this.m_asinCode = other.m_asinCode;
            this.m_productImg = other.m_productImg;
            this.m_productName = other.m_productName;
            this.m_fbaCount = other.m_fbaCount;
            this.m_invAmt = other.m_invAmt;
            this.m_cartCost = other.m_cartCost;
            this.m_category = other.m_category;
            this.m_rank = other.m_rank;
            this.m_review = other.m_review;
            this.m_decrease1 = other.m_decrease1;
            this.m_decrease2 = other.m_decrease2;
            this.m_updateDate = other.m_updateDate;
            this.m_status = other.m_status;
            this.m_desc = other.m_desc;
        }

        /////////////////////////////////////////////////////////////////////

        public string Id
        {
            get { return m_id; }
            set { m_id = value;}
        }

        public string AsinCode
        {
            get { return m_asinCode; }
            set { m_asinCode = value; }
        }

        public string ProductImg
        {
            get { return m_productImg;  }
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

        public string CartCost
        {
            get { return m_cartCost; }
            set { m_cartCost = value; }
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

        /// <summary>
        /// Decrease1 and Decrease2 carry the two values explained by
        /// Message.MSG_LABEL_NOTIFICATION: the drop in the latest fetch and the drop since a set
        /// date.
        /// </summary>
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

        public string Desc
        {
            get { return m_desc; }
            set { m_desc = value; }
        }
    }
}
