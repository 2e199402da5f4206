// Stand-in for the outside crifanLib web helper, which no package registry here serves. Only the
// member that AmaCheck calls is written: a GET with a few tries. When the environment variable
// STANDIN_BASE_URL is set, every request goes to STANDIN_BASE_URL + "/" + host + path-and-query
// instead of the real host, so runs and tests reach only the stand-in server on this machine.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class crifanLib
{
    private const int maxTryNumber = 3;

    /// <summary>The address a request for url really goes to.</summary>
    public static string routedUrl(string url)
    {
        string standInBaseUrl = Environment.GetEnvironmentVariable("STANDIN_BASE_URL");
        if (string.IsNullOrEmpty(standInBaseUrl))
            return url;
        Uri uri = new Uri(url);
        return standInBaseUrl.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
    }

    /// <summary>The response body as text; "" with ok false when every try failed.</summary>
    public string getUrlRespHtml_multiTry(string url, ref bool ok)
    {
        for (int tryNumber = 1; tryNumber <= maxTryNumber; tryNumber++)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(routedUrl(url));
                request.Timeout = 30 * 1000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    ok = true;
                    return reader.ReadToEnd();
                }
            }
            catch (WebException)
            {
                if (tryNumber < maxTryNumber)
                    Thread.Sleep(200);
            }
        }
        ok = false;
        return string.Empty;
    }
}
