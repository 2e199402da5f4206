/*
 * Pairs an ASIN with a country code; ScrapeAmazon acts on "jp" and "us".
 */
using System;

namespace AmaCheck.Common
{
    public class SearchAsin
    {
        public String asin;
        public String country;
    }
}
