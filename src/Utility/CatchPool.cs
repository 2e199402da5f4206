/*
 * Runs ASIN scraping on background worker threads and blocks the calling UI thread until they end,
 * keeping it responsive with Application.DoEvents. Start_catch_selected_asin and Start_catch_all
 * split the ASINs into slices of nPerVolWork items. Each slice goes to a CatchUtility that owns
 * one thread, and the workers are kept in catchList so a later run or Cancel can stop them. Each
 * worker scrapes its ASINs one at a time, merges the result into GlobalData's dictionary and
 * lists, writes it to the database and refreshes the grids. Once all workers end, the recommend
 * product list is reloaded from the database and shown. SellerProductCatch scrapes sellers on one
 * thread and publishes its state through GlobalData.isCatchAsinFromSeller.
 */
using BrightIdeasSoftware;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using AmaCheck.Common;
using AmaCheck.UI;
using AmaCheck.Core;
using static crifanLibAmazon;

namespace AmaCheck.Utility
{
    public class CatchPool                          
    {
        /// <summary>
        /// Workers of the most recent run. This is null before any run, and each new run stops the
        /// old workers and replaces the list.
        /// </summary>
        private List<CatchUtility> catchList;
        /// <summary>
        /// Day of the last completed pass of Start_catch_all. DateTime.MinValue forces the first
        /// pass to run. While this equals DateTime.Today, the loop only idles.
        /// </summary>
        private DateTime _lastRunDate;

        /// <summary>
        /// Returns true as soon as one worker thread is still running. It returns false when there
        /// are no workers or none is alive, so the wait loops stop polling.
        /// </summary>
        public bool isExitAliveThread()
        {
            bool isExit = false;
            if (catchList == null)
                return false;

            for (int i = 0; i < catchList.Count; i++)
            {
                if (catchList[i].isAlive())
                    return true;
            }

            return isExit;
        }

        /// <summary>
        /// True once any run has created catchList. Cancel stops the workers but keeps the list, so
        /// this stays true after cancelling.
        /// </summary>
        public bool isStarted()
        {
            bool isStarted = true;

            if (catchList == null)
                isStarted = false;
            else
                isStarted = true;

            return isStarted;
        }

        /// <summary>
        /// Scrapes exactly the given ASINs and waits for the workers while the UI keeps pumping
        /// messages. It then rebuilds the recommend list and its view.
        /// </summary>
        public void Start_catch_selected_asin(ObjectListView olvMain, ObjectListView olvMain_recommend, DataGridView asinGrid, List<SearchAsin> asinList)
        {
            int nWorkCount = 0;
            int nPerVolWork = 0;
            // Cleared at the start of the run; this method never sets it back.
            GlobalData.isUpdateRecommendProductList = false;

            // With a single worker, the split below always yields one slice holding the whole
            // list.
            nWorkCount = 1;
            // Workers from an earlier run are aborted and joined before new ones are created.
            if (catchList != null)
            {
                for (int i = 0; i < catchList.Count; i++)
                {
                    catchList[i].Stop();
                }
                catchList = null;
            }

            catchList = new List<CatchUtility>();
            // With one worker, nPerVolWork equals the list size, so all ASINs go to a single
            // thread and the remainder list is empty. An empty asinList starts no worker.
            nPerVolWork = Math.Max(1, (int)Math.Ceiling((double)asinList.Count / (double)nWorkCount));
            // get full work byte
            int nFullByte = asinList.Count / nPerVolWork;

            // Each full slice takes nPerVolWork consecutive items. For example, 10 ASINs with
            // nWorkCount 3 would give nPerVolWork = ceil(10/3) = 4 and nFullByte = 2. That makes
            // slices 0..3 and 4..7, and items 8 and 9 go to the remainder worker.
            for (int i = 0; i < nFullByte; i++)
            {
                List<SearchAsin> searchAsinList = new List<SearchAsin>();
                for (int j = 0; j < nPerVolWork; j ++)
                {
                    searchAsinList.Add(asinList[i * nPerVolWork + j]);
                }

                CatchUtility catchUtility = new CatchUtility(olvMain, olvMain_recommend, asinGrid, searchAsinList);
                // start launches the worker's own thread, so scraping begins while this loop is
                // still creating slices.
                catchUtility.start();
                catchList.Add(catchUtility);
            }

            // get odd byte
            int nOddByte = asinList.Count - nFullByte * nPerVolWork;
            List<SearchAsin> oddSearchAsinList = new List<SearchAsin>();
            // Collects the items after the last full slice. This is empty when Count is a multiple
            // of nPerVolWork.
            for (int k = nFullByte * nPerVolWork; k < asinList.Count; k ++)
            {
                oddSearchAsinList.Add(asinList[k]);
            }

            // No worker is started for an empty remainder.
            if (oddSearchAsinList.Count > 0)
            {
                CatchUtility catchUtility = new CatchUtility(olvMain, olvMain_recommend, asinGrid, oddSearchAsinList);
                catchUtility.start();
                catchList.Add(catchUtility);
            }

            // Busy-waits on the UI thread. DoEvents keeps the window painting and lets other event
            // handlers run while this method is still on the stack.
            while (isExitAliveThread())
            {
                Application.DoEvents();
            }
            
            // Timestamp format is yyyy/MM/dd followed by the hour without a leading zero, then
            // minutes and seconds.
            GlobalData.updateTime_RecommnedProductList = System.DateTime.Now.ToString("yyyy/MM/dd H:mm:ss");

            // Both recommend lists are emptied and rebuilt from the database after the workers'
            // writes.
            GlobalData.recommendSellerProductList.Clear();
            GlobalData.remcomendSellerProduct_UI_List.Clear();
            DBUtility.retrieveRecommendProductInfoList(ref GlobalData.recommendSellerProductList);
            // Recommend entries whose ASIN is not in productInfoDic are left out of the UI list.
            DataTypeConverter.GetRecommendProductList_UI(GlobalData.recommendSellerProductList, GlobalData.productInfoDic, ref GlobalData.remcomendSellerProduct_UI_List, GlobalData.amazonType);
            
            //update Recommend grid.
            UpdateControls.UpdateRecommendProductListView(olvMain_recommend, GlobalData.remcomendSellerProduct_UI_List);            
        }

        /// <summary>
        /// Runs one full pass over the unfinished ASINs per calendar day, looping until
        /// GlobalData.isFinished_catch_all_asin becomes true. Between passes it only pumps UI
        /// messages, so the call does not return until the flag is set. If the flag is already true
        /// on entry, no pass runs.
        /// </summary>
        public void Start_catch_all(ObjectListView olvMain, ObjectListView olvMain_recommend, DataGridView asinGrid, List<ASINInfo> asinList)
        {
            int nWorkCount = 0;
            int nPerVolWork = 0;

            nWorkCount = 1;
            // MinValue never equals Today, so the first iteration starts a pass at once.
            _lastRunDate = DateTime.MinValue;

            while (!GlobalData.isFinished_catch_all_asin)
            {
                // Same day as the last pass, so the loop only pumps messages. This lets other UI
                // handlers run and change the loop flag.
                if (_lastRunDate == DateTime.Today)
                {
                    Application.DoEvents();
                }
                else
                {
                    UpdateControls.UpdateProductListViewAllStatus(olvMain);
                    if (catchList != null)
                    {
                        for (int i = 0; i < catchList.Count; i++)
                        {
                            catchList[i].Stop();
                        }
                        catchList = null;
                    }

                    catchList = new List<CatchUtility>();
                    // Same slicing as Start_catch_selected_asin, but asinList holds ASINInfo rows
                    // that are converted below into SearchAsin items.
                    nPerVolWork = Math.Max(1, (int)Math.Ceiling((double)asinList.Count / (double)nWorkCount));
                    // get full work byte
                    int nFullByte = asinList.Count / nPerVolWork;

                    for (int i = 0; i < nFullByte; i++)
                    {
                        List<SearchAsin> searchAsinList = new List<SearchAsin>();
                        for (int j = 0; j < nPerVolWork; j++)
                        {
                            // Rows marked finished are skipped, so a slice may hold fewer than
                            // nPerVolWork items or none at all. A worker is still created for an
                            // empty slice, and its thread just ends.
                            if (!asinList[i * nPerVolWork + j].m_finishStatus)
                            {
                                SearchAsin searchItem = new SearchAsin();
                                searchItem.asin = asinList[i * nPerVolWork + j].AsinCode;
                                searchItem.country = asinList[i * nPerVolWork + j].m_country;
                                searchAsinList.Add(searchItem);
                            }                            
                        }

                        CatchUtility catchUtility = new CatchUtility(olvMain, olvMain_recommend, asinGrid, searchAsinList);
                        catchUtility.start();
                        catchList.Add(catchUtility);
                    }

                    // get odd byte
                    int nOddByte = asinList.Count - nFullByte * nPerVolWork;
                    List<SearchAsin> oddSearchAsinList = new List<SearchAsin>();
                    for (int k = nFullByte * nPerVolWork; k < asinList.Count; k++)
                    {
                        // The remainder only gets a worker when at least one unfinished row passes
                        // this filter.
                        if (!asinList[k].m_finishStatus)
                        {
                            SearchAsin searchAsin = new SearchAsin();
                            searchAsin.asin = asinList[k].AsinCode;
                            searchAsin.country = asinList[k].m_country;
                            oddSearchAsinList.Add(searchAsin);
                        }                            
                    }

                    if (oddSearchAsinList.Count > 0)
                    {
                        CatchUtility catchUtility = new CatchUtility(olvMain, olvMain_recommend, asinGrid, oddSearchAsinList);
                        catchUtility.start();
                        catchList.Add(catchUtility);
                    }

                    // Waits for every worker of this pass before reloading the recommend list.
                    while (isExitAliveThread())
                    {
                        Application.DoEvents();
                    }
                    
                    GlobalData.updateTime_RecommnedProductList = System.DateTime.Now.ToString("yyyy/MM/dd H:mm:ss");
                    
                    GlobalData.recommendSellerProductList.Clear();
                    GlobalData.remcomendSellerProduct_UI_List.Clear();
                    DBUtility.retrieveRecommendProductInfoList(ref GlobalData.recommendSellerProductList);
                    DataTypeConverter.GetRecommendProductList_UI(GlobalData.recommendSellerProductList, GlobalData.productInfoDic, ref GlobalData.remcomendSellerProduct_UI_List, GlobalData.amazonType);

                    //update Recommend grid.
                    UpdateControls.UpdateRecommendProductListView(olvMain_recommend, GlobalData.remcomendSellerProduct_UI_List);
                    // Marks today as done, so the loop idles until the date changes.
                    // DateTime.Today is read at the end, so a pass that runs past midnight is
                    // stamped with the later day.
                    _lastRunDate = DateTime.Today;
                }
            }
        }

        /// <summary>
        /// Marks today as the last run day, which makes Start_catch_all skip a pass until the date
        /// changes. The early return only avoids rewriting the same value.
        /// </summary>
        public void CheckTime()
        {
            if (_lastRunDate == DateTime.Today)
                return;
            
            _lastRunDate = DateTime.Today;
        }

        /// <summary>
        /// Ends the daily loop and stops every current worker. catchList itself is kept.
        /// </summary>
        public void Cancel()
        {
            // Set before stopping the workers, so the Start_catch_all loop exits at its next
            // check.
            GlobalData.isFinished_catch_all_asin = true;
            if (catchList != null)
            {
                for (int i = 0; i < catchList.Count; i++)
                {
                    catchList[i].Stop();
                }
            }
        }
    }

    /// <summary>
    /// One scraping worker: a single thread walks its SearchAsin slice in order. Each result is
    /// published to GlobalData, the database and the UI controls.
    /// </summary>
    public class CatchUtility
    {
        /// <summary>
        /// Null until start is called, and null again after Stop.
        /// </summary>
        private System.Threading.Thread mCatchThread;

        /// <summary>
        /// Read by the worker thread before each ASIN. volatile makes a Stop from another thread
        /// visible without caching.
        /// </summary>
        private volatile bool _shouldStop;

        private ObjectListView olvMain;
        private ObjectListView olvMain_recommend;
        private DataGridView asinGrid;

        private List<SearchAsin> asinList;

        private Object thisLock = new Object();

        /// <summary>
        /// Only stores the controls and the slice. No thread runs until start is called.
        /// </summary>
        public CatchUtility(ObjectListView olvMain, ObjectListView olvMain_recommend, DataGridView asinGrid, List<SearchAsin> asinList)
        {
            mCatchThread = null;

            this.olvMain = olvMain;
            this.olvMain_recommend = olvMain_recommend;
            this.asinGrid = asinGrid;
            this.asinList = asinList;
        }

        public bool isAlive()
        {
            if (mCatchThread != null && mCatchThread.IsAlive)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Resets the stop flag and launches a fresh thread, first aborting any thread left from an
        /// earlier start.
        /// </summary>
        public void start()
        {
            _shouldStop = false;

            if (mCatchThread != null)
            {
                mCatchThread.Abort();
                mCatchThread = null;
            }

            mCatchThread = new System.Threading.Thread(bgwCatchAmazonProduct_DoWork);
            mCatchThread.Start();
        }
        
        /// <summary>
        /// Sets the stop flag, then aborts the thread and joins it. When Stop returns, the worker
        /// thread has ended.
        /// </summary>
        public void Stop()
        {
            _shouldStop = true;
            if (mCatchThread != null)
            {
                mCatchThread.Abort();
                mCatchThread.Join();
                mCatchThread = null;
                GlobalData.gLogger.Info("catch thread is stopped.");
            }
        }

        /// <summary>
        /// mCatchThread is null before start and after Stop, so calling Join then throws.
        /// </summary>
        public void Join()
        {
            mCatchThread.Join();
        }

        /// <summary>
        /// Thread body. For each ASIN it scrapes the page, then either marks the product failed or
        /// refines and stores it. The stop flag is checked only between items, so without an abort
        /// the current scrape always runs to the end.
        /// </summary>
        private void bgwCatchAmazonProduct_DoWork()
        {
            bool isSuccess = true;
            ScrapeAmazon scrapProduct = new ScrapeAmazon();
            int nSuccessCount = 0;

            for (int i = 0; i < asinList.Count; i++)
            {
                if (_shouldStop)
                {
                    break;
                }

                AmazonProductInfo productInfo;
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // productInfo comes back through the out parameter and is also used by the failure
                // branch.
                isSuccess = scrapProduct.checkAndExtractForSingleProduct(asinList[i], out productInfo);

                stopwatch.Stop();
                GlobalData.gLogger.Info("CatchUtility time : " + stopwatch.ElapsedMilliseconds.ToString());

                AmazonProductInfo refinedProductInfo;

                
                // A failed item only changes the product list and its view. Nothing is written to
                // the database or to amazonProductDic.
                if (!isSuccess)
                {
                    GlobalData.gLogger.Info(asinList[i] + " : catch thread is failed.");
                    productInfo.isSuccessed = false;
                    DataTypeConverter.UpdateGlobalProductInfoList(ref productInfo, ref GlobalData.productInfoList, ref GlobalData.productInfoDic);
                    UpdateControls.UpdateProductListView_changeData(olvMain, GlobalData.productInfoList);                    
                }
                else
                {
                    // Each successful fetch resets the fetch period to the default.
                    productInfo.fetch_period = AmazonConst.defaultFetchPeriod;
                    // rank and category come only from the first seller-rank entry.
                    if(productInfo.sellerRankList != null && productInfo.sellerRankList.Count != 0)
                    {
                        productInfo.rank = productInfo.sellerRankList[0].rankNumber;

                        List<categoryInfo> categoryInfo = productInfo.sellerRankList[0].categoryList;
                        if (categoryInfo != null && categoryInfo.Count != 0)
                        {
                            // Joins the category names in order, so names A, B, C become "A > B >
                            // C".
                            string strCategory = categoryInfo[0].name;
                            for (int j = 1; j < categoryInfo.Count; j ++)
                            {
                                strCategory += " > " + categoryInfo[j].name;
                            }
                            productInfo.category = strCategory;
                        }
                    }
                    // Refining merges sellers that share an id; see RefineAmazonProductInfo.
                    RefineAmazonProductInfo(productInfo, out refinedProductInfo);

                    // An existing entry keeps its first create_date when it is re-fetched.
                    if (GlobalData.amazonProductDic.ContainsKey(refinedProductInfo.asin))
                    {
                        AmazonProductInfo curProductInfo = GlobalData.amazonProductDic[refinedProductInfo.asin];
                        refinedProductInfo.create_date = curProductInfo.create_date;
                        // it's update.
                        GlobalData.amazonProductDic[productInfo.asin] = refinedProductInfo;                        
                    }
                    else
                    {
                        GlobalData.amazonProductDic.Add(refinedProductInfo.asin, refinedProductInfo);
                    }
                    // Product and seller rows are written before UpdateGlobalProductInfoList,
                    // which reads decrease and seller data back through DBUtility.
                    DBUtility.upgradeProductAndSellerInfo(refinedProductInfo);
                    DataTypeConverter.UpdateGlobalProductInfoList(ref refinedProductInfo, ref GlobalData.productInfoList, ref GlobalData.productInfoDic);
                    // Stored again because UpdateGlobalProductInfoList sets decrease1 and
                    // decrease2 on refinedProductInfo through its ref parameter.
                    GlobalData.amazonProductDic[productInfo.asin] = refinedProductInfo;
                    
                    DBUtility.upgradeProductInfo_trans(refinedProductInfo);

                    // Both views are updated from this background thread.
                    UpdateControls.UpdateAsinListView_changeData(asinGrid, refinedProductInfo);                    
                    UpdateControls.UpdateProductListView_changeData(olvMain, GlobalData.productInfoList);

                    nSuccessCount++;
                }
            }

            GlobalData.gLogger.Info("catch thread is finished.");
        }

        /// <summary>
        /// Copies the product and merges its seller list by seller id, adding up inv for
        /// duplicates. For example, sellers (a,2), (b,1), (a,3) become (a,5), (b,1), kept in
        /// first-seen order.
        /// </summary>
        private void RefineAmazonProductInfo(AmazonProductInfo oldProductInfo, out AmazonProductInfo newProductInfo)
        {
            newProductInfo = new AmazonProductInfo();
            
            newProductInfo.url = oldProductInfo.url;
            newProductInfo.asin = oldProductInfo.asin;
            newProductInfo.title = oldProductInfo.title;
            newProductInfo.cartCost = oldProductInfo.cartCost;
            newProductInfo.description = oldProductInfo.description;
            newProductInfo.imgUrl = oldProductInfo.imgUrl;
            newProductInfo.reviewNumber = oldProductInfo.reviewNumber;
            newProductInfo.rank = oldProductInfo.rank;
            newProductInfo.category = oldProductInfo.category;
            newProductInfo.create_date = oldProductInfo.create_date;
            newProductInfo.update_date = oldProductInfo.update_date;
            newProductInfo.fetch_period = oldProductInfo.fetch_period;
            newProductInfo.isFinished = oldProductInfo.isFinished;
            newProductInfo.sellerRankList = oldProductInfo.sellerRankList;
            newProductInfo.country = oldProductInfo.country;

            List<productSellerInfo> newSellerList = new List<productSellerInfo>();

            // With no sellers the method returns before setting sellerInfo, so the copy keeps the
            // sellerInfo of a new AmazonProductInfo.
            if (oldProductInfo.sellerInfo == null || oldProductInfo.sellerInfo.Count == 0) return;

            newSellerList.Add(oldProductInfo.sellerInfo[0]);
            for (int i = 1;  i < oldProductInfo.sellerInfo.Count; i++)
            {
                bool isMerged = false;
                int cnt = newSellerList.Count;
                for (int j = 0;  j < cnt; j ++)
                {
                    if (newSellerList[j].id == oldProductInfo.sellerInfo[i].id)
                    {
                        // Only inv is summed. Other fields such as fba come from the first
                        // occurrence of that id.
                        newSellerList[j].inv += oldProductInfo.sellerInfo[i].inv;
                        isMerged = true;
                        break;
                    }
                }
                if (!isMerged)
                    newSellerList.Add(oldProductInfo.sellerInfo[i]);
            }

            newProductInfo.sellerInfo = newSellerList;
        }
    }

    /// <summary>
    /// Single-thread worker that scrapes each seller in sellerList in turn and hands sellerAsinGrid
    /// to the scraper. It sets GlobalData.isCatchAsinFromSeller to 1 while running and to 2 once
    /// finished or stopped.
    /// </summary>
    public class SellerProductCatch
    {
        private System.Threading.Thread mCatchThread;

        private volatile bool _shouldStop;

        private DataGridView sellerAsinGrid;

        private List<string> sellerList;

        public bool bNotCompleted_resp = true;
        
        private Object thisLock = new Object();

        public SellerProductCatch(DataGridView sellerAsinGrid, List<string> sellerList)
        {
            mCatchThread = null;

            this.sellerAsinGrid = sellerAsinGrid;
            this.sellerList = sellerList;
        }

        public bool isAlive()
        {
            if (mCatchThread != null && mCatchThread.IsAlive)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same pattern as CatchUtility.start: reset the flag, abort any old thread, start a new
        /// one.
        /// </summary>
        public void start()
        {
            _shouldStop = false;

            if (mCatchThread != null)
            {
                mCatchThread.Abort();
                mCatchThread = null;
            }

            mCatchThread = new System.Threading.Thread(bgwCatchAmazonProduct_DoWork);
            mCatchThread.Start();
        }

        /// <summary>
        /// Sets isCatchAsinFromSeller to 2 even when no thread exists.
        /// </summary>
        public void Stop()
        {
            _shouldStop = true;
            if (mCatchThread != null)
            {
                mCatchThread.Abort();
                mCatchThread.Join();
                mCatchThread = null;
                GlobalData.gLogger.Info("seller product catch thread is stopped.");
            }

            GlobalData.isCatchAsinFromSeller = 2;
        }

        public void Join()
        {
            mCatchThread.Join();
        }

        private void bgwCatchAmazonProduct_DoWork()
        {
            bool isSuccess = true;
            
            // Set on the worker thread, so code reading the flag right after start may still see
            // the previous value.
            GlobalData.isCatchAsinFromSeller = 1;            

            for (int i = 0; i < sellerList.Count; i++)
            {
                if (_shouldStop)
                {
                    break;
                }

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // A new ScrapeAmazon is created per seller, unlike CatchUtility, which reuses one
                // for its whole slice.
                ScrapeAmazon scrapProduct = new ScrapeAmazon();

                isSuccess = scrapProduct.checkAndExtractForSingleSeller(sellerAsinGrid, sellerList[i]);

                stopwatch.Stop();

                GlobalData.gLogger.Info("SellerProductCatch : time " + stopwatch.ElapsedMilliseconds.ToString());

                // A failure is only logged, and the loop moves on to the next seller.
                if (!isSuccess)
                {
                    GlobalData.gLogger.Info(sellerList[i] + "seller product catch thread is failed.");
                }
            }

            GlobalData.gLogger.Info("seller product catch thread is finished.");

            // Reached after the last seller or a stop-flag break. After an abort, Stop sets this
            // value instead.
            GlobalData.isCatchAsinFromSeller = 2;
        }
    }
}
