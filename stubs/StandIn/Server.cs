// Stand-in server: it stands in for the store site (product pages, offer lists, seller pages,
// images), the store's product API and the shop's licence and billing server, none of which can be
// reached from here. It serves http://127.0.0.1:PORT/<host>/<path>, which is where crifanLib sends
// every request when STANDIN_BASE_URL points at it. The store pages are rendered from the data file,
// read again on each request. The licence server always refuses; the billing answers unpaid unless a
// test has called RecordPayment in-process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace StandIn
{
    public class StoreData
    {
        public List<SellerData> sellers = new List<SellerData>();
        public List<ProductData> products = new List<ProductData>();
    }

    public class SellerData
    {
        public string store, id, name, feedback;
    }

    public class ProductData
    {
        public string store, asin, title;
        public int price, reviews, rank;
        public bool pageWithoutTitle;
        public List<string> categories = new List<string>();
        public List<OfferData> offers = new List<OfferData>();
    }

    public class OfferData
    {
        public string seller;
        public int price, stock;
        public bool fba;
    }

    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFile;
        private readonly ConcurrentDictionary<string, string> lastPayDates = new ConcurrentDictionary<string, string>();

        public Server(int port, string dataFile)
        {
            this.dataFile = dataFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            Server server = new Server(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine("StandIn listening on 127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Answer(context));
                    }
                }
                catch (Exception)
                {
                    // The listener was closed by Stop.
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>Records a payment for the e-mail, as the billing server would after PayPal. Tests only.</summary>
        public void RecordPayment(string email, string payDate)
        {
            lastPayDates[email] = payDate;
        }

        private void Answer(HttpListenerContext context)
        {
            string[] parts = context.Request.Url.AbsolutePath.TrimStart('/').Split(new[] { '/' }, 2);
            string host = parts[0];
            string path = parts.Length > 1 ? "/" + parts[1] : "/";
            var query = context.Request.QueryString;
            int status = 200;
            string contentType = "text/html; charset=utf-8";
            byte[] body;
            try
            {
                string text = null;
                if (host == "shop-server.example" && path == "/listsite010/index.php")
                {
                    text = ShopAnswer(query["sp"], query["email"] ?? "", ref contentType);
                }
                else if (host == "webservices.amazon.co.jp" || host == "webservices.amazon.com")
                {
                    contentType = "text/xml; charset=utf-8";
                    text = ItemLookup(host.EndsWith(".com") ? "us" : "jp", query["ItemId"]);
                }
                else if (host == "www.amazon.co.jp" || host == "www.amazon.com")
                {
                    text = StorePage(host.EndsWith(".com") ? "us" : "jp", path, query["seller"]);
                }

                if (text == null && path.StartsWith("/images/"))
                {
                    contentType = "image/png";
                    body = BlankImage();
                }
                else if (text == null)
                {
                    status = 404;
                    body = Encoding.UTF8.GetBytes("not found");
                }
                else
                {
                    body = Encoding.UTF8.GetBytes(text);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(ex.Message);
            }

            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private string ShopAnswer(string sp, string email, ref string contentType)
        {
            switch (sp)
            {
                case "is_signed":
                    return "{\"result\":\"fail\",\"data\":[]}";
                case "check_is_expired":
                    return "{\"result\":\"expired\"}";
                case "get_lastpaydate":
                    string payDate;
                    return lastPayDates.TryGetValue(email, out payDate)
                        ? JsonConvert.SerializeObject(new { result = "success", lastPaydate = payDate })
                        : "{\"result\":\"fail\",\"lastPaydate\":\"\"}";
                case "paypal":
                    return "<html><body><h1>PayPal</h1><p>お支払い: " + E(email) + "</p></body></html>";
            }
            return null;
        }

        private StoreData Load()
        {
            return JsonConvert.DeserializeObject<StoreData>(File.ReadAllText(dataFile, Encoding.UTF8));
        }

        private string StorePage(string store, string path, string sellerId)
        {
            StoreData data = Load();
            string[] segments = path.Trim('/').Split('/');
            if (path == "/gp/aag/main")
            {
                SellerData seller = data.sellers.FirstOrDefault(s => s.store == store && s.id == sellerId);
                return seller == null ? null : SellerPage(store, data, seller);
            }
            if (segments.Length < 3 || segments[0] != "gp")
                return null;
            ProductData product = data.products.FirstOrDefault(p => p.store == store && p.asin == segments[2]);
            if (product == null)
                return null;
            if (segments[1] == "product")
                return ProductPage(store, product);
            if (segments[1] == "offer-listing")
                return OfferListPage(store, data, product);
            return null;
        }

        private static string Html(string title, StringBuilder body)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + E(title)
                + "</title></head><body>\n" + body + "</body></html>";
        }

        /// <summary>Escapes only the markup characters, so the page keeps its text as the store writes it.</summary>
        private static string E(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        private static string Price(string store, int price)
        {
            return store == "jp" ? "￥ " + price.ToString("N0") : "$" + (price / 100.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string Rank(string store, int rank)
        {
            return store == "jp" ? rank.ToString("N0") + "位" : "#" + rank.ToString("N0");
        }

        private static string Stock(string store, int stock)
        {
            return store == "jp" ? stock + "点在庫あり" : stock + " in stock";
        }

        private string ProductPage(string store, ProductData product)
        {
            StringBuilder body = new StringBuilder();
            if (!product.pageWithoutTitle)
            {
                body.AppendFormat("<h1><span id=\"productTitle\">{0}</span></h1>\n", E(product.title));
                body.AppendFormat("<div>価格: <span id=\"priceblock_ourprice\">{0}</span></div>\n", E(Price(store, product.price)));
            }
            body.AppendFormat("<div><span id=\"acrCustomerReviewText\">{0}</span></div>\n",
                store == "jp" ? product.reviews + "件のカスタマーレビュー" : product.reviews + " customer reviews");
            body.AppendFormat("<ul><li id=\"SalesRank\">{0} <span class=\"rank\">{1}</span> <span class=\"ladder\">{2}</span></li></ul>\n",
                store == "jp" ? "Amazon 売れ筋ランキング:" : "Best Sellers Rank:", E(Rank(store, product.rank)),
                string.Join(" &gt; ", product.categories.Select(c => "<a href=\"#\">" + E(c) + "</a>")));
            body.AppendFormat("<form><input type=\"submit\" value=\"{0}\"></form>\n", store == "jp" ? "カートに入れる" : "Add to Cart");
            return Html(product.pageWithoutTitle ? product.asin : product.title, body);
        }

        private string OfferListPage(string store, StoreData data, ProductData product)
        {
            string domain = store == "jp" ? "www.amazon.co.jp" : "www.amazon.com";
            StringBuilder body = new StringBuilder();
            body.AppendFormat("<h1>{0}</h1>\n<div id=\"olpProductImage\"><img src=\"https://{1}/images/I/{2}.png\"></div>\n",
                E(product.title), domain, product.asin);
            foreach (OfferData offer in product.offers)
            {
                SellerData seller = data.sellers.First(s => s.store == store && s.id == offer.seller);
                body.Append("<div class=\"olpOffer\">\n");
                body.AppendFormat(" <span class=\"olpOfferPrice\">{0}</span>\n", E(Price(store, offer.price)));
                body.AppendFormat(" <h3 class=\"olpSellerName\"><a href=\"/gp/aag/main?ie=UTF8&amp;seller={0}\">{1}</a></h3>\n", E(seller.id), E(seller.name));
                body.AppendFormat(" <p class=\"olpSellerFeedback\">{0}</p>\n", E(seller.feedback));
                body.AppendFormat(" <div class=\"olpDelivery\">{0}</div>\n", store == "jp"
                    ? (offer.fba ? "Amazon.co.jp が発送します" : "出品者が発送します")
                    : (offer.fba ? "Fulfillment by Amazon" : "Ships from seller"));
                body.AppendFormat(" <div class=\"olpAvailability\">{0}</div>\n", E(Stock(store, offer.stock)));
                body.AppendFormat(" <form><input type=\"submit\" value=\"{0}\"></form>\n</div>\n", store == "jp" ? "カートに入れる" : "Add to Cart");
            }
            return Html(product.title, body);
        }

        private string SellerPage(string store, StoreData data, SellerData seller)
        {
            StringBuilder body = new StringBuilder();
            body.AppendFormat("<h1 id=\"sellerName\">{0}</h1>\n", E(seller.name));
            foreach (ProductData product in data.products.Where(p => p.store == store))
            {
                OfferData offer = product.offers.FirstOrDefault(o => o.seller == seller.id);
                if (offer == null)
                    continue;
                body.AppendFormat("<div class=\"sellerProduct\" data-asin=\"{0}\">\n", E(product.asin));
                body.AppendFormat(" <a class=\"productTitle\" href=\"/gp/product/{0}\">{1}</a>\n", E(product.asin), E(product.title));
                body.AppendFormat(" <span class=\"productPrice\">{0}</span>\n", E(Price(store, offer.price)));
                body.AppendFormat(" <span class=\"productStock\">{0}</span>\n", E(Stock(store, offer.stock)));
                body.AppendFormat(" <span class=\"productRank\">{0}</span>\n</div>\n", E(Rank(store, product.rank)));
            }
            return Html(seller.name, body);
        }

        /// <summary>
        /// Only ItemId is read here. The real Product Advertising API would not answer an unsigned
        /// ItemLookup: it needs an access key, a timestamp and a signature in the query. This stub
        /// answers any request for a known store host.
        /// </summary>
        private string ItemLookup(string store, string asin)
        {
            ProductData product = Load().products.FirstOrDefault(p => p.store == store && p.asin == asin);
            StringBuilder xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ItemLookupResponse xmlns=\"http://webservices.amazon.com/AWSECommerceService/2011-08-01\"><Items>");
            if (product != null)
            {
                xml.AppendFormat("<Item><ASIN>{0}</ASIN><ItemAttributes><Title>{1}</Title></ItemAttributes>", SecurityElement.Escape(product.asin), SecurityElement.Escape(product.title));
                xml.AppendFormat("<OfferSummary><LowestNewPrice><Amount>{0}</Amount></LowestNewPrice></OfferSummary>", product.price);
                xml.Append("</Item>");
            }
            xml.Append("</Items></ItemLookupResponse>");
            return xml.ToString();
        }

        private static byte[] BlankImage()
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.SetPixel(0, 0, Color.White);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
