/*
 * Holds one tracked ASIN entry as plain values: an id, a removal flag, the ASIN code, product
 * name, cart cost, rank, registration date, acquisition period, a finish flag and a country. All
 * of these are text except the two flags. Properties wrap every field but m_country. The class has
 * three constructors: one that empties everything, one that takes nine values, and a copy
 * constructor.
 */
using System;

namespace AmaCheck.Common
{
    public class ASINInfo
    {
        /// <summary>
        /// Most backing fields are public, so callers can read or write them directly and bypass
        /// the properties. m_cartCost and m_rank are private and can be reached only through
        /// CartCost and Rank.
        /// </summary>
        public string m_id = String.Empty;
        public bool m_removeFlag = false;
        public string m_asinCode = String.Empty;
        public string m_productName = String.Empty;
        private string m_cartCost = String.Empty;
        private string m_rank = String.Empty;
        public string m_regDate = String.Empty;
        public string m_acquisitionPeriod = String.Empty;
        public bool m_finishStatus = false;

        /// <summary>
        /// m_country has no property wrapping it, so callers use the field itself.
        /// </summary>
        public string m_country;


        public String Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public bool RemoveFlag
        {
            get { return m_removeFlag; }
            set { m_removeFlag = value; }
        }

        public string AsinCode
        {
            get
            { return m_asinCode; }

            set
            { m_asinCode = value; }
        }

        public string ProductName
        {
            get{return m_productName;}
            set{m_productName = value;}
        }

        public string CartCost
        {
            get { return m_cartCost;  }
            set { m_cartCost = value; }
        }

        public String Rank
        {
            get { return m_rank; }
            set { m_rank = value; }
        }

        public String RegDate
        {
            get { return m_regDate; }
            set { m_regDate = value; }
        }

        public String AcquisitionPeriod
        {
            get { return m_acquisitionPeriod; }
            set { m_acquisitionPeriod = value; }
        }

        public Boolean FinishStatus
        {
            get { return m_finishStatus; }
            set { m_finishStatus = value; }
        }

        //////////////////////////////////////////////////////////////////////

        // assignment function
        public ASINInfo()
        {
            m_id = "";
            m_removeFlag = false;
            m_asinCode = "";
            m_productName = "";
            m_cartCost = String.Empty;
            m_rank = String.Empty;
            m_regDate = "";
            m_acquisitionPeriod = "";
            m_finishStatus = false;
            m_country = "";
        }
        /// <summary>
        /// Each parameter has the same name as its field, so each assignment needs "this." to reach
        /// the field. Without it, the parameter would be assigned to itself and the object would
        /// keep its initial values.
        /// </summary>
        public ASINInfo(string m_id,
            bool m_removeFlag, string m_asinCode,
            string m_productName, string m_cartCost, string m_rank,
            string m_regDate, string m_acquisitionPeriod,
            bool m_finishStatus)
        {
            this.m_id = m_id;
            this.m_removeFlag = m_removeFlag;
            this.m_asinCode = m_asinCode;
            this.m_productName = m_productName;
            this.m_cartCost = m_cartCost;
            this.m_rank = m_rank;
            this.m_regDate = m_regDate;
            this.m_acquisitionPeriod = m_acquisitionPeriod;
            this.m_finishStatus = m_finishStatus;
        }

        /// <summary>
        /// Copies field by field from other. Strings are immutable, so sharing the references
        /// behaves like an independent copy. A null other throws NullReferenceException on the
        /// first read.
        /// </summary>
        public ASINInfo(ASINInfo other)
            : base()
        {
            this.m_id = other.m_id;
            this.m_removeFlag = other.m_removeFlag;
            this.m_asinCode = other.m_asinCode;
            this.m_productName = other.m_productName;
            this.m_cartCost = other.m_cartCost;
            this.m_rank = other.m_rank;
            this.m_regDate = other.m_regDate;
            this.m_acquisitionPeriod = other.m_acquisitionPeriod;
            this.m_finishStatus = other.m_finishStatus;
        }
    }
}
