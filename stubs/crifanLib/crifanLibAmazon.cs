// Stand-in for the outside crifanLibAmazon store-page helper, which no package registry here serves.
// Only the members that AmaCheck calls are written, from what its callers need: the store URLs, and
// parsers for the product page, the offer list and the seller page as the stand-in server in
// stubs/StandIn renders them, read with HtmlAgilityPack.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using DataGridView = System.Windows.Forms.DataGridView;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using AmaCheck.Common;
using HtmlAgilityPack;
using NLog;

public class crifanLibAmazon
{
    public static string constAmazonDomainUrl = "https://www.amazon.co.jp";
    public static string constAmazonGpProductUrl;
    public static string constAmazonGpOfferListingUrl;
    public static string constAmazonGpSellerUrl;

    private static readonly Regex inventoryRegex = new Regex(@"(\d+)(" + HTMLParsingKey.IS_FBA_INV_CHECK_KEY + "| in stock)");
    private const string fulfilledByAmazonKey = "Fulfillment by Amazon";

    public class config
    {
        public static string DataSource;
    }

    public class categoryInfo
    {
        public string name;
    }

    public class productBestRank
    {
        public int rankNumber;
        public List<categoryInfo> categoryList;
    }

    public class productSellerInfo
    {
        public string id;
        public string name;
        public float price;
        public int fba;
        public int inv;
        public string reg_date;
        public string feedback;
    }

    public crifanLib crl;
    private Logger logger;

    static crifanLibAmazon()
    {
        RefreshURL();
    }

    public crifanLibAmazon(Logger logger)
    {
        this.logger = logger;
        crl = new crifanLib();
    }

    /// <summary>Builds the page addresses from the current store domain.</summary>
    public static void RefreshURL()
    {
        constAmazonGpProductUrl = constAmazonDomainUrl + "/gp/product/";
        constAmazonGpOfferListingUrl = constAmazonDomainUrl + "/gp/offer-listing/";
        constAmazonGpSellerUrl = constAmazonDomainUrl + "/gp/aag/main?ie=UTF8&seller=";
    }

    public string extractProductTitle(string html)
    {
        return nodeText(loadHtml(html).DocumentNode, "//*[@id='productTitle']");
    }

    /// <summary>The cart price, digits only ("￥ 1,980" gives "1980"); "" when the page has none.</summary>
    public string extractProductCost(string html)
    {
        return digitsOf(nodeText(loadHtml(html).DocumentNode, "//*[@id='priceblock_ourprice']"));
    }

    public int extractProductReviewNumber(string url, string html)
    {
        return toInt(digitsOf(nodeText(loadHtml(html).DocumentNode, "//*[@id='acrCustomerReviewText']")));
    }

    /// <summary>The sales rank with its category chain, top category first; empty when the page has none.</summary>
    public List<productBestRank> extractProductBestSellerRankList(string url, string html)
    {
        List<productBestRank> rankList = new List<productBestRank>();
        HtmlNode salesRank = loadHtml(html).DocumentNode.SelectSingleNode("//*[@id='SalesRank']");
        if (salesRank == null)
            return rankList;

        productBestRank bestRank = new productBestRank();
        bestRank.rankNumber = toInt(digitsOf(nodeText(salesRank, ".//*[@class='rank']")));
        bestRank.categoryList = new List<categoryInfo>();
        HtmlNodeCollection categories = salesRank.SelectNodes(".//*[@class='ladder']/a");
        if (categories != null)
        {
            foreach (HtmlNode category in categories)
                bestRank.categoryList.Add(new categoryInfo { name = nodeText(category, ".") });
        }
        rankList.Add(bestRank);
        return rankList;
    }

    /// <summary>
    /// Reads every offer of the offer list: seller, price, FBA and stock. imgUrl becomes the file
    /// name of the product image, which is saved into the image folder when images are downloaded.
    /// False when the offer list cannot be fetched.
    /// </summary>
    public bool extractAllSellerInfo(string asin, string offerListUrl, out List<productSellerInfo> sellerList, ref string imgUrl)
    {
        sellerList = new List<productSellerInfo>();
        bool ok = true;
        string html = crl.getUrlRespHtml_multiTry(offerListUrl, ref ok);
        if (!ok)
            return false;

        HtmlDocument document = loadHtml(html);
        HtmlNode image = document.DocumentNode.SelectSingleNode("//*[@id='olpProductImage']//img");
        if (image != null)
        {
            string imageSrc = image.GetAttributeValue("src", "");
            imgUrl = imageSrc.Substring(imageSrc.LastIndexOf('/') + 1);
            if (GlobalData.isDownloadImage)
                downloadImage(imageSrc, imgUrl);
        }

        HtmlNodeCollection offers = document.DocumentNode.SelectNodes("//*[@class='olpOffer']");
        if (offers == null)
            return true;
        foreach (HtmlNode offer in offers)
        {
            HtmlNode sellerLink = offer.SelectSingleNode(".//*[@class='olpSellerName']/a");
            if (sellerLink == null)
                continue;
            string offerText = WebUtility.HtmlDecode(offer.InnerText);
            Match inventory = inventoryRegex.Match(offerText);

            productSellerInfo seller = new productSellerInfo();
            seller.id = sellerIdOf(sellerLink.GetAttributeValue("href", ""));
            seller.name = nodeText(sellerLink, ".");
            seller.price = toInt(digitsOf(nodeText(offer, ".//*[@class='olpOfferPrice']")));
            seller.feedback = nodeText(offer, ".//*[@class='olpSellerFeedback']");
            seller.fba = offerText.Contains(HTMLParsingKey.IS_FBA_PRODCUT_CHECK_KEY) || offerText.Contains(HTMLParsingKey.IS_FBA_PRODCUT_CHECK_KEY2)
                || offerText.Contains(fulfilledByAmazonKey) ? 1 : 0;
            seller.inv = inventory.Success ? int.Parse(inventory.Groups[1].Value) : 0;
            seller.reg_date = DateTime.Now.ToString("yyyy/MM/dd");
            sellerList.Add(seller);
        }
        return true;
    }

    /// <summary>
    /// Reads the products on a seller's page into the seller grid (No, check, ASIN, name, stock,
    /// price, rank) and GlobalData.sellerProductList, skipping products already listed, and returns
    /// their ASINs.
    /// </summary>
    public List<string> extractASINListFromSellerURL(string sellerId, string sellerUrl, DataGridView sellerAsinGrid)
    {
        List<string> asinList = new List<string>();
        bool ok = true;
        string html = crl.getUrlRespHtml_multiTry(sellerUrl, ref ok);
        if (!ok)
        {
            logger.Info("seller page not found : " + sellerId);
            return asinList;
        }

        HtmlNodeCollection products = loadHtml(html).DocumentNode.SelectNodes("//*[@class='sellerProduct']");
        if (products == null)
            return asinList;
        foreach (HtmlNode product in products)
        {
            SellerProductInfo info = new SellerProductInfo();
            info.productASIN = product.GetAttributeValue("data-asin", "");
            info.productName = nodeText(product, ".//*[@class='productTitle']");
            info.productInv = digitsOf(nodeText(product, ".//*[@class='productStock']"));
            info.productCartCost = digitsOf(nodeText(product, ".//*[@class='productPrice']"));
            info.productRank = digitsOf(nodeText(product, ".//*[@class='productRank']")) + "位";
            asinList.Add(info.productASIN);

            sellerAsinGrid.Invoke(new MethodInvoker(() =>
            {
                if (GlobalData.sellerProductList.ContainsKey(info.productASIN))
                    return;
                GlobalData.sellerProductList.Add(info.productASIN, info);
                sellerAsinGrid.Rows.Add(Convert.ToString(sellerAsinGrid.RowCount), false, info.productASIN,
                    info.productName, info.productInv, info.productCartCost, info.productRank);
            }));
        }
        return asinList;
    }

    private void downloadImage(string imageSrc, string fileName)
    {
        try
        {
            Directory.CreateDirectory(GlobalData.imageFolder);
            using (WebClient client = new WebClient())
                client.DownloadFile(crifanLib.routedUrl(imageSrc), Path.Combine(GlobalData.imageFolder, fileName));
        }
        catch (WebException ex)
        {
            logger.Info("image download failed : " + imageSrc + " " + ex.Message);
        }
    }

    private static HtmlDocument loadHtml(string html)
    {
        HtmlDocument document = new HtmlDocument();
        document.LoadHtml(html ?? string.Empty);
        return document;
    }

    private static string nodeText(HtmlNode parent, string xpath)
    {
        HtmlNode node = parent.SelectSingleNode(xpath);
        return node == null ? string.Empty : WebUtility.HtmlDecode(node.InnerText).Trim();
    }

    private static string digitsOf(string text)
    {
        return Regex.Replace(text, "[^0-9]", "");
    }

    private static int toInt(string digits)
    {
        return digits == string.Empty ? 0 : int.Parse(digits);
    }

    private static string sellerIdOf(string href)
    {
        Match match = Regex.Match(WebUtility.HtmlDecode(href), "seller=([^&]+)");
        return match.Success ? match.Groups[1].Value : string.Empty;
    }
}
