/*
 * Holds an ASIN with its name, inventory, cart cost and rank as strings.
 */
using System;

namespace AmaCheck.Common
{
    public class SellerProductInfo
    {
        public string productASIN = String.Empty;
        public string productName = String.Empty;

        public string productInv = String.Empty;

        public string productCartCost = String.Empty;

        public string productRank = String.Empty;

        /// <summary>
        /// Repeats the field initializers, so each field ends up as an empty string either way.
        /// </summary>
        public SellerProductInfo()
        {
             productASIN = String.Empty;
             productName = String.Empty;
             productInv = String.Empty;
             productCartCost = String.Empty;
             productRank = String.Empty;
            
        }
    }
}
