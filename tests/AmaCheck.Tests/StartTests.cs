using System.Collections.Generic;
using System.Windows.Forms;
using AmaCheck.Common;
using AmaCheck.Utility;
using Xunit;

namespace AmaCheck.Tests
{
    public class StartTests : ProgramTest
    {
        [Fact]
        public void StartCreatesTheTablesThatDBUtilityUses()
        {
            StartProgram();
            AmazonProductInfo product = new AmazonProductInfo { asin = "B00JPTEST01", title = "ボトル", country = "jp", cartCost = "1980", create_date = "2026/12/01" };
            product.sellerInfo = new List<crifanLibAmazon.productSellerInfo> {
                new crifanLibAmazon.productSellerInfo { id = "S1", name = "店", price = 1980, fba = 1, inv = 4, feedback = "98%" } };

            Assert.True(DBUtility.upgradeProductAndSellerInfo(product));

            Dictionary<string, AmazonProductInfo> stored = new Dictionary<string, AmazonProductInfo>();
            DBUtility.retrieveProductInfoList(ref stored);
            Assert.Equal("ボトル", stored["B00JPTEST01"].title);
            Assert.Equal("1980", stored["B00JPTEST01"].cartCost);
            Assert.Equal(4, stored["B00JPTEST01"].sellerInfo[0].inv);
        }
    }
}
