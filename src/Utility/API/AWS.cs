using System;
using System.Xml;
using AmaCheck.Common;

namespace AmaCheck.Utility.API
{
    /// <summary>
    /// The store's product API. ItemLookup is asked for the product's ASIN at the store of
    /// productInfo.country, and fills the title and the cart cost where the product page left them
    /// empty.
    /// </summary>
    public class AWS
    {
        public void awsItemLookup(ref AmazonProductInfo productInfo)
        {
            string host = productInfo.country == "us" ? "webservices.amazon.com" : "webservices.amazon.co.jp";
            string url = "http://" + host + "/onca/xml?Service=AWSECommerceService&Operation=ItemLookup"
                + "&ResponseGroup=ItemAttributes,OfferSummary&ItemId=" + Uri.EscapeDataString(productInfo.asin);

            bool getStatus = true;
            string xml = new crifanLib().getUrlRespHtml_multiTry(url, ref getStatus);
            if (!getStatus)
            {
                GlobalData.gLogger.Info("ItemLookup failed : " + productInfo.asin);
                return;
            }

            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlNamespaceManager ns = new XmlNamespaceManager(document.NameTable);
            ns.AddNamespace("a", document.DocumentElement.NamespaceURI);
            XmlNode title = document.SelectSingleNode("//a:Item/a:ItemAttributes/a:Title", ns);
            XmlNode amount = document.SelectSingleNode("//a:Item/a:OfferSummary/a:LowestNewPrice/a:Amount", ns);

            if (productInfo.title == string.Empty && title != null)
            {
                productInfo.title = title.InnerText;
            }
            if (productInfo.cartCost == string.Empty && amount != null)
            {
                productInfo.cartCost = amount.InnerText;
            }
        }
    }
}
