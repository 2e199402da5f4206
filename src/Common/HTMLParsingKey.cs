/*
 * Holds four fixed Japanese text strings as static fields named as HTML parsing keys. They are not
 * readonly, so they can be reassigned at run time.
 */
using System.Runtime.ConstrainedExecution;

namespace AmaCheck.Common
{
    public static class HTMLParsingKey
    {
        public static string IS_FBA_PRODCUT_CHECK_KEY = "Amazon.co.jp が発送";
        public static string IS_FBA_PRODCUT_CHECK_KEY2 = "Amazon.co.jp が販売、発送します";
        public static string IS_FBA_INV_CHECK_KEY = "点在庫あり";

        public static string INV_CART_PAGE_submit_add_to_cart = "カートに入れる";
    }
}
