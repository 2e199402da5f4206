/*
 * Holds one seller's offer on a product as seven strings: seller id, shop name, cost, inventory,
 * decrease, acquisition date and feedback. There is no parameterless constructor, so an instance
 * is built only from all seven values or from another SellerInfo.
 */
namespace AmaCheck.Common
{
    public class SellerInfo
    {

        /// <summary>
        /// All values are text, including cost, inventory and decrease, so any numeric use requires
        /// parsing.
        /// </summary>
        private string m_sellerId;
        private string m_shopName;
        private string m_sellerCost;
        private string m_invAmt;
        private string m_decrease;
        private string m_acqDate;
        private string m_feedback; 

        /// <summary>
        /// Each parameter has the same name as its field, so "this." is what makes each line write
        /// the field rather than the parameter.
        /// </summary>
        public SellerInfo(string m_sellerId, string m_shopName,
            string m_sellerCost, string m_invAmt,
            string m_decrease, string m_acqDate, string m_feedback)
        {
            this.m_sellerId = m_sellerId;
            this.m_shopName = m_shopName;
            this.m_sellerCost = m_sellerCost;
            this.m_invAmt = m_invAmt;
            this.m_decrease = m_decrease;
            this.m_acqDate = m_acqDate;
            this.m_feedback = m_feedback;
        }

        /// <summary>
        /// Copies all seven fields. The strings are immutable, so sharing them is as good as
        /// copying. A null other throws NullReferenceException.
        /// </summary>
        public SellerInfo(SellerInfo other)
            : base()
        {
            this.m_sellerId = other.m_sellerId;
            this.m_shopName = other.m_shopName;
            this.m_sellerCost = other.m_sellerCost;
            this.m_invAmt = other.m_invAmt;
            this.m_decrease = other.m_decrease;
            this.m_acqDate = other.m_acqDate;
            this.m_feedback = other.m_feedback;
        }

        public string SellerId
        {
            get { return m_sellerId; }
            set { m_sellerId = value; }
        }
        public string ShopName
        {
            get { return m_shopName; }
            set { m_shopName = value; }
        }
        public string SellerCost
        {
            get { return m_sellerCost; }
            set { m_sellerCost = value; }
        }

        public string InvAmt
        {
            get { return m_invAmt; }
            set { m_invAmt = value; }
        }
        public string Decrease
        {
            get { return m_decrease; }
            set { m_decrease = value; }
        }
        public string AcqDate
        {
            get { return m_acqDate; }
            set { m_acqDate = value; }
        }
        public string Feedback
        {
            get { return m_feedback; }
            set { m_feedback = value; }
        }

    }
}
