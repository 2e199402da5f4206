/*
 * One seller offer for an ASIN: id, name, feedback, price and inventory, all strings that stay
 * null until set.
 */
using System;

namespace AmaCheck.Common
{
    public class RecommentSellerProduct
    {
        public String seller_id;
        public String seller_name;
        public String seller_feedback;
        public String asin;
        public String price;
        public String inv;
    }
}
