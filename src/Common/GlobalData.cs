/*
 * Holds the program's shared state as static fields: collections of products, ASINs and seller
 * data, settings with their starting values, service addresses and the logger. Initialize must run
 * first. It computes the output paths, then configures logging from the log path it just computed,
 * then creates every collection that ClearGlobaData empties. Until then the collection fields are
 * null, and ClearGlobaData would throw on them.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms;

using NLog;
using NLog.Targets;
using NLog.Config;
using NLog.Layouts;


using AmaCheck.Utility;

namespace AmaCheck.Common
{
    public enum amazon_type { AMAZON_CO_JP, AMAZON_COM };
    public static class GlobalData
    {
        // instance
        public static List<ProductInfo> productInfoList = null;
        public static List<ASINInfo> asinInfoList = null;

        public static Dictionary<String, AmazonProductInfo> amazonProductDic = null;
        public static Dictionary<string, ProductInfo> productInfoDic = null;


        public static Dictionary<string, SellerProductInfo> sellerProductList = null;
        public static List<RecommentSellerProduct> recommendSellerProductList = null;
        public static List<RecommentSellerProduct_UI> remcomendSellerProduct_UI_List = null;

        // for catch
        public static CatchPool catchPool = null;
        public static SellerProductCatch sellerProductCatch = null;

        // for modify registry
        public static ModifyRegistry modifyRegistry = null;

        /// <summary>
        /// Built once during static initialization from the startup folder. It names the same
        /// folder as imageFolder, but with a trailing separator and without needing setEnvironment
        /// to run.
        /// </summary>
        public static String ImagPath = Application.StartupPath + "\\Output\\Images\\";
        
        /// <summary>
        /// These are the current settings. The defualt_ fields below start with the same values,
        /// and nothing in this class writes either group.
        /// </summary>
        public static int descBeforeDays = 7;
        public static bool isDownloadImage = false;
        public static bool startWhenProgrammeStart = false;
        public static bool startWhenWindowsStart = false;
        public static int fetchPeriod = 30;         // default days to fetch a product to end fetch
        public static int interval = 5;

        public static int defualt_descBeforeDays = 7;
        public static bool defualt_isDownloadImage = false;
        public static bool defualt_startWhenProgrammeStart = false;
        public static bool defualt_startWhenWindowsStart = false;
        public static int defualt_fetchPeriod = 30;         // default days to fetch a product to end fetch
        public static int defualt_interval = 5;

        public static int isCatchAsinFromSeller = 0;
        public static int catchThreadSize = 10;

        // license
        public static string setup_date = String.Empty;
        public static bool isExpired = false;
        public static int Expired_days = 1;

        // url
        public static string server_domain = "http://shop-server.example/listsite010/index.php";
        /// <summary>
        /// Concatenated once during static initialization, so changing server_domain later leaves
        /// this value as it was.
        /// </summary>
        public static string paypal_url = server_domain + "?sp=paypal";

        // QandA
        public static string QA_url = "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID";

        // contact us
        public static string contactUs_url = "http://goo.gl/forms/FORM_ID";

        // interactive service
        public static string supportSite_url = "http://support-site.example/?p=574";

        // HttpSend mail
        public static string user_email = String.Empty;

        public static int PRODCUT_SELLER_INV = 1;
        public static int SELLER_PRODUCT_INV = 2;
        public static int SELLER_PRODUCT_INV_2 = 3;

        //update
        public static bool isUpdateRecommendProductList = false;
        public static string updateTime_RecommnedProductList = String.Empty;
        public static string update_version = "2015-04-06";
        public static bool isFinished_catch_all_asin = false;
        public static bool japan_enable = false;
        public static bool america_enable = false;
        public static int user_type = 0;
        public static int asinMaxSize = 5000;
        public static bool isLoadCompleted = false;
        /// <summary>
        /// Without an initializer this starts as AMAZON_CO_JP, the enum's zero value.
        /// </summary>
        public static amazon_type amazonType;

        #region Environment
        //////////////////////////////////////////////////////////////////////
        /// @brief Environment variables
        //////////////////////////////////////////////////////////////////////
        /// outFolder = AppRoot/Output
        /// imageFolder = AppRoot/Output/Images
        /// gLogFilename = AppRoot/AmazonProductLog.txt
        //
        public static string outFolder;
        public static string imageFolder;
        public static string gLogFilename;

        // logger instance
        public static Logger gLogger = null;

        /// <summary>
        /// The order matters: initLogger reads gLogFilename, which setEnvironment sets, and the
        /// collections must exist before ClearGlobaData or any list access. sellerProductCatch is
        /// not created here and stays null.
        /// </summary>
        public static void Initialize()
        {
            // Initialize Environment variables.
            GlobalData.setEnvironment();

            // Initialize log
            initLogger();

            // Initialize Data
            productInfoList = new List<ProductInfo>();
            asinInfoList = new List<ASINInfo>();
            sellerProductList = new Dictionary<string, SellerProductInfo>();

            amazonProductDic = new Dictionary<string,AmazonProductInfo>();

            // catchPool and modifyRegistry are created here but are not touched by ClearGlobaData,
            // so they keep their state across a clear.
            catchPool = new CatchPool();

            modifyRegistry = new ModifyRegistry();

            productInfoDic = new Dictionary<string, ProductInfo>();

            recommendSellerProductList = new List<RecommentSellerProduct>();

            remcomendSellerProduct_UI_List = new List<RecommentSellerProduct_UI>();
        }
        /// <summary>
        /// Empties each collection in place instead of replacing it, so any code holding these
        /// references sees them empty. Settings, paths, the logger and the pool objects are left as
        /// they are.
        /// </summary>
        public static void ClearGlobaData()
        {
            productInfoList.Clear();
            asinInfoList.Clear();

            sellerProductList.Clear();

            amazonProductDic.Clear();

            productInfoDic.Clear();

            recommendSellerProductList.Clear();

            remcomendSellerProduct_UI_List.Clear();
        }
        /// <summary>
        /// Only computes paths and creates no folders. With a startup folder X, this yields
        /// X\Output, X\Output\Images and X\AmazonProductLog.txt.
        /// </summary>
        public static void setEnvironment()
        {
            /* Environment variables*/
            // exe path
            String buildPath = Application.StartupPath;

            outFolder = System.IO.Path.Combine(buildPath, "Output");

            imageFolder = System.IO.Path.Combine(outFolder, "Images");

            gLogFilename = System.IO.Path.Combine(buildPath, "AmazonProductLog.txt");

        }
        /// <summary>
        /// Must run after setEnvironment, since it reads gLogFilename. Deleting the existing file
        /// first means the log holds only messages from the current run.
        /// </summary>
        public static void initLogger()
        {
            // remove old log
            if (File.Exists(gLogFilename))
                File.Delete(gLogFilename);

            // logger
            LoggingConfiguration config = new LoggingConfiguration();

            FileTarget fileTarget = new FileTarget();
            config.AddTarget("logFile", fileTarget);
            // Each line shows the bracketed date and time, then the level uppercased and
            // left-padded to five characters, then the message. For example, INFO becomes " INFO",
            // while DEBUG fills all five. The backslashes keep the colons from ending the date
            // format parameter.
            string fileLayout = @"[${date:format=yyyy-MM-dd HH\:mm\:ss}][${pad:padding=5:inner=${level:uppercase=true}}] ${message}";
            fileTarget.FileName = gLogFilename;
            fileTarget.Layout = fileLayout;

            // The "*" pattern matches every logger name, and Trace is the lowest level, so all
            // messages reach the file.
            LoggingRule rule2 = new LoggingRule("*", LogLevel.Trace, fileTarget);
            config.LoggingRules.Add(rule2);

            // Assigning Configuration replaces any earlier NLog setup as a whole.
            LogManager.Configuration = config;

            gLogger = LogManager.GetLogger("");
        }
        #endregion
    }
}
