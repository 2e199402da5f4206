/*
 * Stores and reads scraped marketplace product and seller data in a SQLite database whose
 * connection string comes from config.DataSource. Write paths upsert four tables: product and
 * seller hold one row per key and country, while product_detail and seller_detail gain one row per
 * key per day. The daily rows are keyed by today's date formatted "yyyy/MM/dd", so repeated runs
 * on one day overwrite that day's snapshot. Read paths rebuild product and seller objects from the
 * latest snapshot and work out inventory decreases by walking each seller's daily inventory
 * history newest-first. Every public method opens and closes its own connection, and the helpers
 * that take a SQLiteCommand reuse the caller's connection and transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using config = crifanLibAmazon.config;
using System.Data.SQLite;
using AmaCheck.Common;
using static crifanLibAmazon;

namespace AmaCheck.Utility
{
    /// <summary>
    /// Static data-access class with no fields, so calls share no in-memory state. Write helpers
    /// that take a SQLiteCommand overwrite its CommandText and clear its Parameters before each
    /// statement, so one command object can run a whole sequence of statements.
    /// </summary>
    public class DBUtility
    {
        /// <summary>
        /// Converts any value to a string for binding. Convert.ToString(object) gives an empty
        /// string for null, so a null asin or country is stored and matched as "" rather than SQL
        /// NULL. Numbers such as float prices come out in the current culture's format.
        /// </summary>
        private static string sqlText(object value)
        {
            return Convert.ToString(value);
        }

        /// <summary>
        /// Upserts the product row of every item in the list inside one transaction and returns
        /// false only when a SQLiteException reaches the catch. For each item it counts rows with
        /// the same asin and country, then updates if any exist and inserts otherwise. Daily
        /// product_detail rows are not touched here; upgradeProductInfo writes those.
        /// </summary>
        public static bool upgradeProduct(List<AmazonProductInfo> productInfoList)
        {
            bool rt = true;
            // A null or empty list counts as success and no connection is opened.
            if(productInfoList == null ||productInfoList.Count == 0)
            {
                return rt;
            }
            using (SQLiteConnection con = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    con.Open();
                    cmd.Connection = con;

                    // All items share one transaction, so they are committed together after the
                    // loop or rolled back together if the catch runs.
                    using (SQLiteTransaction trans = con.BeginTransaction())
                    {
                        cmd.Transaction = trans;
                        try
                        {
                            for (int i = 0; i < productInfoList.Count; i++)
                            {
                                // The count decides between update and insert; any count above
                                // zero, even duplicates, takes the update path, which then
                                // rewrites every matching row.
                                cmd.CommandText = "SELECT COUNT(*) FROM product WHERE asin=@asin and country =@country";
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@asin", sqlText(productInfoList[i].asin));
                                cmd.Parameters.AddWithValue("@country", sqlText(productInfoList[i].country));
                                int ret = 0;
                                ret = Convert.ToInt32(cmd.ExecuteScalar());
                                if (ret > 0)
                                {
                                    updateProductInfo(cmd, productInfoList[i]);
                                }
                                else
                                {
                                    insertProductInfo(cmd, productInfoList[i]);
                                }
                            }
                            // insertProductInfo and updateProductInfo catch and log their own
                            // exceptions, so a failing insert or update does not stop the loop or
                            // block this commit. Only failures of the COUNT query reach the catch
                            // below.
                            trans.Commit();
                        }
                        catch (SQLiteException sex)
                        {
                            // Only SQLiteException is caught here; other exceptions, such as a
                            // null title in the helpers, leave through the using blocks, whose
                            // disposal ends the uncommitted transaction.
                            trans.Rollback();
                            rt = false;
                            GlobalData.gLogger.Info("upgradeProduct err" + sex.Message);
                            GlobalData.gLogger.Info(sex.StackTrace);
                        }
                        finally
                        {
                            // The connection is closed before the using blocks dispose the
                            // transaction and command; by then Commit or Rollback has already run.
                            con.Close();
                        }
                    }
                }
            }
            return rt;
        }
        /// <summary>
        /// Same upsert as the list overload, driven by the dictionary's values. The dictionary key
        /// is used only to look up each value; the asin and country stored come from the value
        /// itself.
        /// </summary>
        public static bool upgradeProduct(Dictionary<string, AmazonProductInfo> productInfoDic)
        {
            bool rt = true;
            if(productInfoDic == null || productInfoDic.Count == 0)
            {
                return rt;
            }
            using (SQLiteConnection con = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    con.Open();
                    cmd.Connection = con;

                    using (SQLiteTransaction trans = con.BeginTransaction())
                    {
                        cmd.Transaction = trans;
                        try
                        {
                            // Enumerating Keys while reading by key is fine here because the loop
                            // never adds or removes entries.
                            foreach (string key in productInfoDic.Keys)
                            {
                                cmd.CommandText = "SELECT COUNT(*) FROM product WHERE asin=@asin and country =@country";
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@asin", sqlText(productInfoDic[key].asin));
                                cmd.Parameters.AddWithValue("@country", sqlText(productInfoDic[key].country));
                                int ret = 0;
                                ret = Convert.ToInt32(cmd.ExecuteScalar());
                                if (ret > 0)
                                {
                                    updateProductInfo(cmd, productInfoDic[key]);
                                }
                                else
                                {
                                    insertProductInfo(cmd, productInfoDic[key]);
                                }
                            }
                            trans.Commit();
                        }
                        catch (SQLiteException sex)
                        {
                            trans.Rollback();
                            rt = false;
                            GlobalData.gLogger.Info("upgradeProduct err" + sex.Message);
                            GlobalData.gLogger.Info(sex.StackTrace);
                        }
                        finally
                        {
                            con.Close();
                        }
                    }
                }
            }
            return rt;
        }
        
        /// <summary>
        /// Upserts the product row, today's product_detail row, and the seller and today's
        /// seller_detail rows of every seller, all in one transaction. Returns true on a null
        /// product without touching the database, and false after rollback if any exception is
        /// thrown.
        /// </summary>
        public static bool upgradeProductAndSellerInfo(AmazonProductInfo productInfo)
        {
            bool rt = true;
            if (productInfo == null )
            {
                return rt;
            }
            using (SQLiteConnection con = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    con.Open();
                    cmd.Connection = con;

                    using (SQLiteTransaction trans = con.BeginTransaction())
                    {
                        cmd.Transaction = trans;
                        try
                        {
                            // The product is written before its sellers; both use the same command
                            // and transaction, so a failure in either part rolls back both.
                            upgradeProductInfo(cmd, productInfo);
                            upgradeSellerInfo(cmd, productInfo.asin, productInfo.sellerInfo, productInfo.country);
                            trans.Commit();
                        }
                        catch (Exception sex)
                        {
                            // This catch takes any Exception, so a null title or seller name also
                            // leads to rollback and a false result.
                            trans.Rollback();
                            rt = false;
                            GlobalData.gLogger.Info("upgradeProductAndSellerInfo err" + sex.Message);
                            GlobalData.gLogger.Info(sex.StackTrace);
                        }
                        finally
                        {
                            con.Close();
                        }
                    }
                }
            }
            return rt;
        }

		/// <summary>
		/// Transaction wrapper around upgradeProductInfo for callers that have no command of their
		/// own. Returns true on a null product, false after rollback on any exception.
		/// </summary>
		public static bool upgradeProductInfo_trans(AmazonProductInfo productInfo)
        {
            bool rt = true;
            if (productInfo == null )
            {
                return rt;
            }
            using (SQLiteConnection con = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    con.Open();
                    cmd.Connection = con;

                    using (SQLiteTransaction trans = con.BeginTransaction())
                    {
                        cmd.Transaction = trans;
                        try
                        {
                            upgradeProductInfo(cmd, productInfo);
                            trans.Commit();
                        }
                        catch (Exception sex)
                        {
                            trans.Rollback();
                            rt = false;
                            GlobalData.gLogger.Info("upgradeProductInfo_trans err" + sex.Message);
                            GlobalData.gLogger.Info(sex.StackTrace);
                        }
                        finally
                        {
                            con.Close();
                        }
                    }
                }
            }
            return rt;
        }

        /// <summary>
        /// Upserts the product row, then upserts today's product_detail snapshot. The caller must
        /// supply a command already bound to an open connection; exceptions from the COUNT queries
        /// propagate to the caller. A null product is ignored.
        /// </summary>
        public static void upgradeProductInfo(SQLiteCommand cmd, AmazonProductInfo productInfo)
        {
            if (productInfo == null)
            {
                return;
            }
            // The zero-padded year/month/day order makes string comparison, >=, <= and max() over
            // these values match date order. The "/" in the format is the current culture's date
            // separator.
            string updateDate = DateTime.Now.ToString("yyyy/MM/dd");

            cmd.CommandText = "SELECT COUNT(*) FROM product WHERE asin=@asin and country =@country";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@asin", sqlText(productInfo.asin));
            cmd.Parameters.AddWithValue("@country", sqlText(productInfo.country));
            int ret = 0;
            ret = Convert.ToInt32(cmd.ExecuteScalar());
            if (ret > 0)
            {
                updateProductInfo(cmd, productInfo);
            }
            else
            {
                insertProductInfo(cmd, productInfo);
            }
           
            // product_detail holds at most one row per asin, country and day through this check: a
            // second call on the same day updates that day's row instead of adding one.
            cmd.CommandText = "SELECT COUNT(*) FROM product_detail WHERE asin=@asin and update_date=@update_date and country=@country";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@asin", sqlText(productInfo.asin));
            cmd.Parameters.AddWithValue("@update_date", updateDate);
            cmd.Parameters.AddWithValue("@country", sqlText(productInfo.country));
            ret = Convert.ToInt32(cmd.ExecuteScalar());
            if (ret > 0)
            {
                updateProductDetailInfo(cmd, productInfo);
            }
            else
            {
                insertProductDetailInfo(cmd, productInfo);
            }
        }


        /// <summary>
        /// Inserts a new product row with create_date and update_date both set to today and
        /// isFinished fixed at 0. Database errors are logged and swallowed, so the caller sees no
        /// failure.
        /// </summary>
        public static void insertProductInfo(SQLiteCommand cmd, AmazonProductInfo productInfo)
        {
            string createDate = DateTime.Now.ToString("yyyy/MM/dd");
            string title = string.Empty;
            // Double quotes in the title become single quotes. This runs before the try, so a null
            // title throws to the caller rather than being logged here.
            title = productInfo.title.Replace("\"", "'");
            string sqlstr = "insert into product (asin, title, imgUrl, category, create_date, update_date, fetch_period, isFinished, decrease1, decrease2, country)" +
                " values (@asin, @title, @imgUrl, @category, @create_date, @update_date, @fetch_period, 0, @decrease1, @decrease2, @country)";
            try
            {
                cmd.CommandText = sqlstr;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@asin", sqlText(productInfo.asin));
                cmd.Parameters.AddWithValue("@title", title);
                cmd.Parameters.AddWithValue("@imgUrl", sqlText(productInfo.imgUrl));
                cmd.Parameters.AddWithValue("@category", sqlText(productInfo.category));
                cmd.Parameters.AddWithValue("@create_date", createDate);
                cmd.Parameters.AddWithValue("@update_date", createDate);
                // The insert stores the product's own fetch_period, while updateProductInfo stores
                // GlobalData.fetchPeriod instead.
                cmd.Parameters.AddWithValue("@fetch_period", productInfo.fetch_period);
                cmd.Parameters.AddWithValue("@decrease1", productInfo.decrease1);
                cmd.Parameters.AddWithValue("@decrease2", productInfo.decrease2);
                cmd.Parameters.AddWithValue("@country", sqlText(productInfo.country));
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                GlobalData.gLogger.Info("updateProductInfo err" + ex.Message);
                GlobalData.gLogger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// Overwrites the product row matched by asin and country with the item's current title,
        /// image, category and decrease counts, stamps update_date as today and resets isFinished
        /// to 0. create_date is left alone, so the fetch window measured from it keeps running.
        /// Database errors are logged and swallowed.
        /// </summary>
        public static void updateProductInfo(SQLiteCommand cmd, AmazonProductInfo productInfo)
        {
            string updateDate = DateTime.Now.ToString("yyyy/MM/dd");
            DateTime now = DateTime.Now;
            DateTime registDay = Convert.ToDateTime(productInfo.create_date).AddDays(GlobalData.fetchPeriod);
            string title = string.Empty;
            title = productInfo.title.Replace("\"", "'");
            string sqlstr = "update product set title = @title, imgUrl = @imgUrl, category = @category, update_date =@update_date," +
                "fetch_period = @fetch_period, isFinished = 0, decrease1 = @decrease1, decrease2 = @decrease2 where asin = @asin and  country = @country ";
            try
            {
                cmd.CommandText = sqlstr;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@title", title);
                cmd.Parameters.AddWithValue("@imgUrl", sqlText(productInfo.imgUrl));
                cmd.Parameters.AddWithValue("@category", sqlText(productInfo.category));
                cmd.Parameters.AddWithValue("@update_date", updateDate);
                // fetch_period is taken from the global setting, not from productInfo.
                cmd.Parameters.AddWithValue("@fetch_period", GlobalData.fetchPeriod);
                cmd.Parameters.AddWithValue("@decrease1", productInfo.decrease1);
                cmd.Parameters.AddWithValue("@decrease2", productInfo.decrease2);
                cmd.Parameters.AddWithValue("@asin", sqlText(productInfo.asin));
                cmd.Parameters.AddWithValue("@country", sqlText(productInfo.country));
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                GlobalData.gLogger.Info("updateProductInfo err" + ex.Message);
                GlobalData.gLogger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// Resets create_date to today for every product row with this asin in any country, since
        /// the WHERE clause has no country condition. Because retrieveProductInfoList marks a
        /// product finished once create_date plus the fetch period has passed, this restarts that
        /// window. A null or empty asin returns true without opening a connection.
        /// </summary>
        public static bool updateProductInfoCreateDate(string asin)
        {
            bool rt = true;
            string createDate = DateTime.Now.ToString("yyyy/MM/dd");
            string sqlstr = "update product set create_date = @create_date where asin = @asin ";
            
            // The outer rt stays true when the asin is skipped; only a thrown exception sets
            // false.
            if(asin != null && asin != "")
            {
                using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        conn.Open();
                        cmd.Connection = conn;
                        try
                        {
                            cmd.CommandText = sqlstr;
                            cmd.Parameters.AddWithValue("@create_date", createDate);
                            cmd.Parameters.AddWithValue("@asin", asin);
                            cmd.ExecuteNonQuery();
                            rt = true;
                        }
                        catch (Exception sex)
                        {
                            GlobalData.gLogger.Info("updateProductInfoCreateDate err" + sex.Message);
                            GlobalData.gLogger.Info(sex.StackTrace);
                            rt = false;
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
            }
            
            return rt;
        }

        /// <summary>
        /// Adds today's snapshot row for the product. Parameters are bound outside the try, so only
        /// ExecuteNonQuery errors are logged and swallowed here.
        /// </summary>
        public static void insertProductDetailInfo(SQLiteCommand cmd, AmazonProductInfo productInfo)
        {
            string updateDate = DateTime.Now.ToString("yyyy/MM/dd");
            string sqlstr = "insert into product_detail (asin, cartCost,reviewNumber, rank, update_date, country)" +
                " values (@asin, @cartCost, @reviewNumber, @rank, @update_date, @country)";
            cmd.CommandText = sqlstr;
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@asin", sqlText(productInfo.asin));
            // cartCost is bound as text through sqlText, and the readers cast it back with
            // (string).
            cmd.Parameters.AddWithValue("@cartCost", sqlText(productInfo.cartCost));
            cmd.Parameters.AddWithValue("@reviewNumber", productInfo.reviewNumber);
            cmd.Parameters.AddWithValue("@rank", productInfo.rank);
            cmd.Parameters.AddWithValue("@update_date", updateDate);
            cmd.Parameters.AddWithValue("@country", sqlText(productInfo.country));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                GlobalData.gLogger.Info("insertProductDetailInfo err" + ex.Message);
                GlobalData.gLogger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// Rewrites the cart cost, review count and rank of today's product_detail row for this
        /// asin and country; earlier days' rows stay as recorded.
        /// </summary>
        public static void updateProductDetailInfo(SQLiteCommand cmd, AmazonProductInfo productInfo)
        {
            string updateDate = DateTime.Now.ToString("yyyy/MM/dd");
            string sqlstr = "update product_detail set cartCost = @cartCost, reviewNumber = @reviewNumber, rank = @rank" +
                " where asin = @asin " +
                " and update_date = @update_date and country = @country";
            cmd.CommandText = sqlstr;
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@cartCost", sqlText(productInfo.cartCost));
            cmd.Parameters.AddWithValue("@reviewNumber", productInfo.reviewNumber);
            cmd.Parameters.AddWithValue("@rank", productInfo.rank);
            cmd.Parameters.AddWithValue("@asin", sqlText(productInfo.asin));
            cmd.Parameters.AddWithValue("@update_date", updateDate);
            cmd.Parameters.AddWithValue("@country", sqlText(productInfo.country));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                GlobalData.gLogger.Info("updateProductDetailInfo err" + ex.Message);
                GlobalData.gLogger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// For each seller in the list, upserts the seller row by id and country, then upserts that
        /// seller's row for this asin and today in seller_detail. A null or empty list does
        /// nothing. Exceptions from the COUNT queries are not caught here and reach the caller's
        /// transaction handling.
        /// </summary>
        public static void upgradeSellerInfo(SQLiteCommand cmd, string asin, List<productSellerInfo> sellerInfo, string country)
        {
            if (sellerInfo == null || sellerInfo.Count == 0)
            {
                return;
            }
            foreach (productSellerInfo info in sellerInfo)
            {
                // The date is recomputed on each pass, so it is the date at the moment that seller
                // is written.
                string updateDate = DateTime.Now.ToString("yyyy/MM/dd");

                cmd.CommandText = "SELECT COUNT(*) FROM seller WHERE id=@id and country = @country";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@id", sqlText(info.id));
                cmd.Parameters.AddWithValue("@country", sqlText(country));
                int ret = 0;
                ret = Convert.ToInt32(cmd.ExecuteScalar());
                if (ret > 0)
                {
                    updateSellerInfo(cmd, info, country);
                }
                else
                {
                    insertSellerInfo(cmd, info, country);
                }
                
                string sqlstr = string.Empty;

                // seller_detail holds at most one row per asin, seller, day and country through
                // this check; a second run on the same day updates that row.
                sqlstr = "SELECT COUNT(*) FROM seller_detail WHERE asin=@asin and seller_id=@seller_id and reg_date=@reg_date and country=@country";
                cmd.CommandText = sqlstr;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                cmd.Parameters.AddWithValue("@seller_id", sqlText(info.id));
                cmd.Parameters.AddWithValue("@reg_date", updateDate);
                cmd.Parameters.AddWithValue("@country", sqlText(country));
                ret = Convert.ToInt32(cmd.ExecuteScalar());
                if (ret > 0)
                {
                    updateSellerDetailInfo(cmd, asin, info, country);
                }
                else
                {
                    insertSellerDetailInfo(cmd, asin, info, country);
                }
            }
        }

        /// <summary>
        /// Inserts a seller row with create_date and update_date both set to today. Double quotes
        /// in the name become single quotes before the try, so a null name throws to the caller;
        /// only ExecuteNonQuery errors are logged and swallowed.
        /// </summary>
        public static void insertSellerInfo(SQLiteCommand cmd, productSellerInfo sellerInfo, string country)
        {
            string updateDate = DateTime.Now.ToString("yyyy/MM/dd");
            string name = sellerInfo.name;
            // Same quote replacement as for product titles, applied before binding.
            name = name.Replace("\"", "'");
            string sqlstr = "insert into seller (id, name, feedback, create_date, update_date, country)" +
                " values (@id, @name, @feedback, @create_date, @update_date, @country)";
            cmd.CommandText = sqlstr;
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@id", sqlText(sellerInfo.id));
            cmd.Parameters.AddWithValue("@name", name);
            cmd.Parameters.AddWithValue("@feedback", sqlText(sellerInfo.feedback));
            cmd.Parameters.AddWithValue("@create_date", updateDate);
            cmd.Parameters.AddWithValue("@update_date", updateDate);
            cmd.Parameters.AddWithValue("@country", sqlText(country));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                GlobalData.gLogger.Info("insertSellerInfo err" + ex.Message);
                GlobalData.gLogger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// Overwrites the name and feedback of the seller row matched by id and country and stamps
        /// update_date as today. create_date is left unchanged.
        /// </summary>
        public static void updateSellerInfo(SQLiteCommand cmd, productSellerInfo sellerInfo, string country)
        {
            string updateDate = DateTime.Now.ToString("yyyy/MM/dd");
            string name = sellerInfo.name;
            name=name.Replace("\"", "'");
            string sqlstr = "update seller set name = @name,  feedback= @feedback,  update_date =@update_date " +
                " where id = @id " +
                " and country= @country ";
            cmd.CommandText = sqlstr;
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@name", name);
            cmd.Parameters.AddWithValue("@feedback", sqlText(sellerInfo.feedback));
            cmd.Parameters.AddWithValue("@update_date", updateDate);
            cmd.Parameters.AddWithValue("@id", sqlText(sellerInfo.id));
            cmd.Parameters.AddWithValue("@country", sqlText(country));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                GlobalData.gLogger.Info("updateSellerInfo err" + ex.Message);
                GlobalData.gLogger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds a daily stock row for this seller and asin with price, inventory and fba value,
        /// dated today.
        /// </summary>
        public static void insertSellerDetailInfo(SQLiteCommand cmd, string asin, productSellerInfo sellerInfo, string country)
        {
            string updateDate = DateTime.Now.ToString("yyyy/MM/dd");
            string sqlstr = "insert into seller_detail (seller_id, asin, price, inv, fba, reg_date, country) values (@seller_id, @asin, @price, @inv, @fba, @reg_date, @country)";
            cmd.CommandText = sqlstr;
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@seller_id", sqlText(sellerInfo.id));
            cmd.Parameters.AddWithValue("@asin", sqlText(asin));
            // The float price is stored as culture-formatted text; readers turn it back with
            // float.Parse, which uses the same current culture.
            cmd.Parameters.AddWithValue("@price", sqlText(sellerInfo.price));
            cmd.Parameters.AddWithValue("@inv", sellerInfo.inv);
            cmd.Parameters.AddWithValue("@fba", sellerInfo.fba);
            cmd.Parameters.AddWithValue("@reg_date", updateDate);
            cmd.Parameters.AddWithValue("@country", sqlText(country));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                GlobalData.gLogger.Info("insertSellerDetailInfo err" + ex.Message);
                GlobalData.gLogger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// Updates price, inv and fba of the seller's row for this asin and today; rows from
        /// earlier days are kept for the decrease history.
        /// </summary>
        public static void updateSellerDetailInfo(SQLiteCommand cmd, string asin, productSellerInfo sellerInfo, string country)
        {
            string updateDate = DateTime.Now.ToString("yyyy/MM/dd");
            string sqlstr = "update seller_detail set price = @price, " +
                    "    inv = @inv, " +
                    "    fba = @fba" +
                    " where seller_id = @seller_id " +
                    "   and asin = @asin " +
                    "   and reg_date = @reg_date " +
                    "  and country = @country";
            cmd.CommandText = sqlstr;
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@price", sqlText(sellerInfo.price));
            cmd.Parameters.AddWithValue("@inv", sellerInfo.inv);
            cmd.Parameters.AddWithValue("@fba", sellerInfo.fba);
            cmd.Parameters.AddWithValue("@seller_id", sqlText(sellerInfo.id));
            cmd.Parameters.AddWithValue("@asin", sqlText(asin));
            cmd.Parameters.AddWithValue("@reg_date", updateDate);
            cmd.Parameters.AddWithValue("@country", sqlText(country));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                GlobalData.gLogger.Info("updateSellerDetailInfo err" + ex.Message);
                GlobalData.gLogger.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the product row, all its daily product_detail rows and all its seller_detail
        /// rows for the given asin and country in one transaction. Rows in the seller table are
        /// kept, since sellers can be linked to other products. An empty asin returns true without
        /// touching the database; a SQLiteException rolls back and returns false.
        /// </summary>
        public static bool deleteProductInfo(string asin, string country)
        {
            bool rt = true;
            string sqlstr = string.Empty;

            if (asin != string.Empty)
            {
                using (SQLiteConnection con = new SQLiteConnection(config.DataSource))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        con.Open();
                        cmd.Connection = con;
                        using (SQLiteTransaction trans = con.BeginTransaction())
                        {
                            cmd.Transaction = trans;
                            try
                            {
                                // The two parameters are added once and reused by all three DELETE
                                // statements, because only CommandText changes between them.
                                cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                                cmd.Parameters.AddWithValue("@country", sqlText(country));

                                sqlstr = "DELETE FROM product WHERE asin=@asin and country=@country";
                                cmd.CommandText = sqlstr;
                                cmd.ExecuteNonQuery();

                                sqlstr = "DELETE FROM product_detail WHERE asin=@asin and country=@country";
                                cmd.CommandText = sqlstr;
                                cmd.ExecuteNonQuery();

                                sqlstr = "DELETE FROM seller_detail WHERE asin=@asin and country=@country";
                                cmd.CommandText = sqlstr;
                                cmd.ExecuteNonQuery();

                                trans.Commit();
                            }
                            catch (SQLiteException sex)
                            {
                                trans.Rollback();
                                rt = false;
                                GlobalData.gLogger.Info("deleteProductInfo err" + sex.Message);
                                GlobalData.gLogger.Info(sex.StackTrace);
                            }
                            finally
                            {
                                con.Close();
                            }
                        }
                    }
                }
            }
            return rt;
        }

        /// <summary>
        /// Loads every product row of the current marketplace into the dictionary, keyed by asin,
        /// with its decrease totals, finished flag, latest detail snapshot and latest seller list.
        /// Entries already in the dictionary are kept and not replaced, because the dictionary is
        /// not cleared.
        /// </summary>
        public static void retrieveProductInfoList(ref Dictionary<string, AmazonProductInfo> productList)
        {
            string sqlstr = string.Empty;
            // The marketplace is picked from GlobalData.amazonType and written as a literal "us"
            // or "jp" country filter.
            if (GlobalData.amazonType == amazon_type.AMAZON_COM)
            {
                sqlstr = "SELECT * FROM product where country = 'us'";
            }
            else if (GlobalData.amazonType == amazon_type.AMAZON_CO_JP)
            {
                sqlstr = "SELECT * FROM product where country = 'jp'";
            }
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    try
                    {
                        conn.Open();
                        cmd.Connection = conn;
                        cmd.CommandText = sqlstr;
                        SQLiteDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            AmazonProductInfo productInfo = new AmazonProductInfo();
                            productInfo.asin = (string)dr["asin"];
                            productInfo.title = (string)dr["title"];
                            productInfo.imgUrl = (string)dr["imgUrl"];
                            productInfo.category = (string)dr["category"];
                            productInfo.create_date = (string)dr["create_date"];
                            productInfo.update_date = (string)dr["update_date"];
                            // fetch_period is taken from the global setting rather than from the
                            // stored column.
                            productInfo.fetch_period = GlobalData.fetchPeriod;
                            productInfo.country = (string)dr["country"];

                            string decrease1 = "0";
                            string decrease2 = "0";
                            // Sums the per-seller decreases over all sellers seen for this asin;
                            // see retrieveProductDecreaseInfo.
                            retrieveProductDecreaseInfo(productInfo.asin, productInfo.country, ref decrease1, ref decrease2);
                            productInfo.decrease1 = int.Parse(decrease1);
                            productInfo.decrease2 = int.Parse(decrease2);

                            DateTime now = DateTime.Now;
                            // A product is finished once the current time is past create_date plus
                            // fetch_period days; with a period of 30, it flips to true on the day
                            // after the 30th day from creation.
                            DateTime registDay = Convert.ToDateTime(productInfo.create_date).AddDays(productInfo.fetch_period);
                            productInfo.isFinished = now > registDay;

                            // These calls each open their own connection while this reader is
                            // still open. A DBNull column makes the (string) casts throw
                            // InvalidCastException, which this SQLiteException catch does not
                            // take.
                            retrieveProductDetailInfo(productInfo.asin, productInfo.country, ref productInfo);
                            retrieveAllSellerInfoListByAsin(productInfo.asin, productInfo.country, out productInfo.sellerInfo);
                            // Rows are already filtered by country, so the asin alone is the key;
                            // if the same asin appears again, only the first row read is kept.
                            if (!productList.ContainsKey(productInfo.asin))
                            {
                                productList.Add(productInfo.asin, productInfo);
                            }
                        }
                        dr.Close();
                    }
                    catch (SQLiteException sex)
                    {
                        GlobalData.gLogger.Info("retrieveProductInfoList err" + sex.Message);
                        GlobalData.gLogger.Info(sex.StackTrace);
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Appends to the list the products the given seller had in seller_detail on the most
        /// recent reg_date of the current marketplace, with that seller's own decrease totals.
        /// Products the seller listed only on earlier days are left out.
        /// </summary>
        public static void retrieveProductInfoListBySellerID(string szSellerID, ref List<ProductInfo> productList)
        {

            string sqlstr = string.Empty;
            string country = string.Empty;
            if (GlobalData.amazonType == amazon_type.AMAZON_COM)
            {
                country = "us";
            }
            else if (GlobalData.amazonType == amazon_type.AMAZON_CO_JP)
            {
                country = "jp";
            }
            
            // Subquery b finds the latest reg_date across all sellers for the country; the join
            // keeps the seller's rows from that date, and GROUP BY pd.asin returns each product
            // once.
            sqlstr = "select pd.asin, pd.title, pd.imgUrl \n"
                        + "from   seller_detail sd, product pd, \n"
                        + "        (SELECT max(reg_date) as reg_date FROM seller_detail WHERE country=@country ) b \n"
                        + "where  sd.seller_id = @seller_id \n"
                        + "and    sd.country = @country\n"
                        + "and    pd.country = @country\n"
                        + "and    sd.asin = pd.asin \n"
                        + "and    sd.reg_date = b.reg_date \n"
                        + "GROUP BY pd.asin";

            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    try
                    {
                        conn.Open();
                        cmd.Connection = conn;
                        cmd.CommandText = sqlstr;
                        cmd.Parameters.AddWithValue("@country", country);
                        cmd.Parameters.AddWithValue("@seller_id", sqlText(szSellerID));
                        SQLiteDataReader dr = cmd.ExecuteReader();
                        int nCount = 0;
                        while (dr.Read())
                        {
                            ProductInfo productInfo = new ProductInfo();

                            nCount++;
                            // Id is a 1-based row number counted within this call, not a database
                            // key.
                            productInfo.Id = Convert.ToString(nCount);
                            productInfo.AsinCode = (string)dr["asin"];
                            productInfo.ProductName = (string)dr["title"];
                            // The stored imgUrl is prefixed with GlobalData.ImagPath to form the
                            // display image path.
                            productInfo.ProductImg = GlobalData.ImagPath + ((string)dr["imgUrl"]);

                            string decrease1 = "0";
                            string decrease2 = "0";
                            // Uses the per-seller overload, so the decreases cover only this
                            // seller's inventory, not the whole product.
                            retrieveProductDecreaseInfo(productInfo.AsinCode, szSellerID, country, ref decrease1, ref decrease2);
                            productInfo.Decrease1 = decrease1;
                            productInfo.Decrease2 = decrease2;
                            productList.Add(productInfo);
                        }
                        dr.Close();
                    }
                    catch (SQLiteException sex)
                    {
                        GlobalData.gLogger.Info("retrieveProductInfoListBySellerID err" + sex.Message);
                        GlobalData.gLogger.Info(sex.StackTrace);
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Fills cartCost, reviewNumber and rank on productInfo from the newest product_detail row
        /// of this asin and country. If no row exists, the three fields keep their previous values.
        /// </summary>
        public static void retrieveProductDetailInfo(string asin, string country, ref AmazonProductInfo productInfo)
        {
            // The inner max(update_date) picks the latest day; the daily upsert keeps one row per
            // day, so normally one row matches.
            string sqlstr = "SELECT * " +
           " FROM  product_detail " +
            " WHERE asin = @asin " +
            " AND country = @country " +
           " AND update_date =  (select max(update_date) from product_detail where asin = @asin and country =@country)";
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlstr;
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    cmd.Parameters.AddWithValue("@country", sqlText(country));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    // If several rows matched, the last one read wins.
                    while (dr.Read())
                    {
                        productInfo.cartCost = (string)dr["cartCost"];
                        productInfo.reviewNumber = (int)(long)dr["reviewNumber"];
                        productInfo.rank = (int)(long)dr["rank"];
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns one entry per seller that ever had a seller_detail row for this asin and
        /// country, filling only id and reg_date.
        /// </summary>
        public static void retrieveSellerIdListByAsin(string asin, string country, out List<productSellerInfo> sellerInfoList)
        {
            // reg_date is a bare column in a GROUP BY query, so SQLite takes it from one row of
            // each seller's group; groups are then ordered by that value, newest first.
            string sqlstr = "SELECT seller_id, reg_date  from  seller_detail  where asin = @asin "
                                + " and country = @country GROUP BY seller_id " +
                                " ORDER BY reg_date DESC";
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlstr;
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    cmd.Parameters.AddWithValue("@country", sqlText(country));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    sellerInfoList = new List<productSellerInfo>();
                    while (dr.Read())
                    {
                        productSellerInfo sellerInfo = new productSellerInfo();

                        sellerInfo.id = (string)dr["seller_id"];
                        sellerInfo.reg_date = (string)dr["reg_date"];
                        sellerInfoList.Add(sellerInfo);
                    }
                    dr.Close();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns the sellers recorded for this asin and country on the day the product row was
        /// last updated, with name, price, fba, inventory and date, joining seller on id and
        /// country.
        /// </summary>
        public static void retrieveAllSellerInfoListByAsin(string asin, string country, out List<productSellerInfo> sellerInfoList)
        {
            // Subquery b takes the product row's update_date; upgradeProductAndSellerInfo stamps
            // product and seller_detail with the same day, so this selects the sellers written in
            // the latest upgrade.
            string sqlstr = "SELECT s.id, s.name, sd.price, sd.fba, sd.inv, sd.reg_date \n" +
             " FROM seller s, seller_detail sd , \n" +
            "  (SELECT max(update_date) as reg_date FROM product WHERE asin = @asin and country=@country ) b \n " +
             " WHERE s.id = sd.seller_id AND s.country = sd.country \n" +
             " AND sd.asin = @asin  \n" +
             " and sd.country = @country \n" +
             " AND sd.reg_date = b.reg_date order by sd.reg_date desc";

            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlstr;
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    cmd.Parameters.AddWithValue("@country", sqlText(country));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    sellerInfoList = new List<productSellerInfo>();
                    while (dr.Read())
                    {
                        productSellerInfo sellerInfo = new productSellerInfo();

                        sellerInfo.id = (string)dr["id"];
                        sellerInfo.name = (string)dr["name"];
                        // Price is stored as text, so it is parsed back to float; a value that
                        // does not parse throws FormatException to the caller, as no catch exists
                        // in this method.
                        sellerInfo.price = float.Parse((string)dr["price"]);
                        sellerInfo.fba = (int)(long)dr["fba"];
                        sellerInfo.inv = (int)(long)dr["inv"];
                        sellerInfo.reg_date = (string)dr["reg_date"];
                        sellerInfoList.Add(sellerInfo);
                    }
                    dr.Close();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Same result as retrieveAllSellerInfoListByAsin, but uses a scalar subquery for the
        /// latest product date and has no ORDER BY, so row order is left to SQLite.
        /// </summary>
        public static void retrieveSellerInfoListByAsin_now(string asin, string country, out List<productSellerInfo> sellerInfoList)
        {
            string sqlstr = "SELECT s.id, s.name, sd.price, sd.fba, sd.inv, sd.reg_date " +
            " FROM seller s, seller_detail sd " +
            " WHERE s.id = sd.seller_id AND s.country = sd.country " +
            " AND sd.asin = @asin" +
            " AND sd.country = @country" +
            " AND sd.reg_date = (SELECT max(update_date) as reg_date FROM product WHERE asin = @asin AND country = @country )";

            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlstr;
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    cmd.Parameters.AddWithValue("@country", sqlText(country));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    sellerInfoList = new List<productSellerInfo>();
                    while (dr.Read())
                    {
                        productSellerInfo sellerInfo = new productSellerInfo();

                        sellerInfo.id = (string)dr["id"];
                        sellerInfo.name = (string)dr["name"];
                        sellerInfo.price = float.Parse((string)dr["price"]);
                        sellerInfo.fba = (int)(long)dr["fba"];
                        sellerInfo.inv = (int)(long)dr["inv"];
                        sellerInfo.reg_date = (string)dr["reg_date"];
                        sellerInfoList.Add(sellerInfo);
                    }
                    dr.Close();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns the total inventory decrease of one seller for this asin and country from
        /// startDate on, by reading inv values newest first. Unlike the per-seller
        /// retrieveProductDecreaseInfo, it walks the whole list with no length cap. An empty
        /// history gives 0.
        /// </summary>
        public static int retrieveSellerDecreaseInfo(string asin, string country, string startDate, string sellerid)
        {
            List<int> invList = new List<int>();
            int des = 0; 
            string sqlstr = "select inv " +
           " from  seller_detail " +
           " where asin = @asin " +
           " and seller_id = @seller_id " +
           " and reg_date >= @start_date and country = @country order by reg_date desc";
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlstr;
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    cmd.Parameters.AddWithValue("@seller_id", sqlText(sellerid));
                    cmd.Parameters.AddWithValue("@start_date", sqlText(startDate));
                    cmd.Parameters.AddWithValue("@country", sqlText(country));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        int inv = (int)(long)dr["inv"];
                        invList.Add(inv);
                    }
                    dr.Close();
                }
                conn.Close();
            }

            // With one entry the loop does not run and max - last is 0.
            if (invList != null && invList.Count > 0)
            {
                int max = invList[0];
                int high = invList[0];
                int last = invList[0];
                int len = 0;

                len = invList.Count;

                // Walking from newest to oldest, a value smaller than its newer neighbour marks a
                // restock in time order; the sales run just closed adds max - last and both reset.
                // E.g. newest-first 3,10,2,6 (time order 6,2,10,3): i=1 raises max to 10; i=2 sees
                // 2<10, adds 10-3=7 and resets to 2; i=3 raises max to 6.
                for (int i = 1; i < len; i++)
                {
                    if (invList[i] < invList[i - 1])
                    {
                        des += (max - last);
                        last = invList[i];
                        max = invList[i];
                    }

                    if (invList[i] > max)
                    {
                        max = invList[i];
                    }
                }

                // Closes the oldest run: in the example, 6-2=4 is added, for a total of 11, which
                // matches the drops 6→2 and 10→3.
                des += max - last;
            }

            return des;
        }

        /// <summary>
        /// Returns this seller's inv values for the asin and country from startDate on, newest
        /// first. The list is always created, so it is empty rather than null when nothing matches.
        /// </summary>
        public static void GetSellerInvByStartDay(string asin, string sellerid, string country, string startDate, out List<int> invList)
        {
            invList = new List<int>();
            string sqlStr = "select inv " +
                                " from  seller_detail " +
                                " where asin = @asin " +
                                " and seller_id = @seller_id " +
                                " and country = @country " +
                                " and reg_date >= @start_date " +
                                " order by reg_date desc " +
                                "";
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlStr;
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    cmd.Parameters.AddWithValue("@seller_id", sqlText(sellerid));
                    cmd.Parameters.AddWithValue("@country", sqlText(country));
                    cmd.Parameters.AddWithValue("@start_date", sqlText(startDate));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        int inv = (int)(long)dr["inv"];
                        invList.Add(inv);
                    }
                    dr.Close();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Convenience overload that reads asin and country from the product and delegates.
        /// </summary>
        public static void retrieveProductDecreaseInfo(AmazonProductInfo productInfo, ref string dec1, ref string dec2)
        {
            retrieveProductDecreaseInfo(productInfo.asin, productInfo.country, ref dec1, ref dec2);
        }

        /// <summary>
        /// Works out the product's total decreases by summing the per-seller decreases of every
        /// distinct seller seen in the last descBeforeDays days. dec1 gets the sum of one-day
        /// decreases and dec2 the sum of decreases over the window. Both come out as "0" when no
        /// seller is found.
        /// </summary>
        public static void retrieveProductDecreaseInfo(string asin, string country, ref string dec1, ref string dec2)
        {
            int data1 = 0;
            int data2 = 0;
            List<productSellerInfo> sellerInfoList;
            Dictionary<string, string> sellerDic = new Dictionary<string, string>();
            string updateDate;
            string startDate;
            DateTime now = DateTime.Now;
            updateDate = now.ToString("yyyy/MM/dd");
            now = DateTime.Now;
            // With descBeforeDays 7, startDate is seven days before today, and the window covers
            // that day through today.
            now = now.AddDays(-GlobalData.descBeforeDays);
            startDate = now.ToString("yyyy/MM/dd");

            // GetSellerInfoList matches on asin and dates only, so seller ids are collected from
            // any country; the per-seller call then restricts to the given country.
            GetSellerInfoList(asin, startDate, updateDate, out sellerInfoList);
            if (sellerInfoList != null && sellerInfoList.Count > 0)
            {
                foreach (productSellerInfo item in sellerInfoList)
                {
                    now = DateTime.Now;
                    now = now.AddDays(-GlobalData.descBeforeDays);
                    startDate = now.ToString("yyyy/MM/dd");
                    // GetSellerInfoList returns one row per seller per day, so the dictionary
                    // makes sure each seller is counted once.
                    if (!sellerDic.ContainsKey(item.id))
                    {
                        string des1 = "0";
                        string des2 = "0";
                        retrieveProductDecreaseInfo(asin, item.id, country, ref des1, ref des2);
                        data1 += int.Parse(des1);
                        data2 += int.Parse(des2);
                        sellerDic.Add(item.id, item.id);
                    }
                }
            }

            dec1 = Convert.ToString(data1);
            dec2 = Convert.ToString(data2);
        }

        /// <summary>
        /// Works out one seller's decreases for this asin and country. dec2 is the total decrease
        /// over the most recent entries of the last descBeforeDays days; dec1 is the drop between
        /// the two newest entries on or after yesterday.
        /// </summary>
        public static void retrieveProductDecreaseInfo(string asin, string sellerID,string country, ref string dec1, ref string dec2)
        {
            int data1 = 0;
            int data2 = 0;
            Dictionary<string, string> sellerDic = new Dictionary<string, string>();
            string updateDate;
            string startDate;
            List<int> invList;
            DateTime now = DateTime.Now;
            updateDate = now.ToString("yyyy/MM/dd");
            now = DateTime.Now;
            now = now.AddDays(-GlobalData.descBeforeDays);
            startDate = now.ToString("yyyy/MM/dd");

            GetSellerInvByStartDay(asin, sellerID, country, startDate, out invList);
            // Fewer than two entries cannot show a decrease, so dec2 stays 0.
            if (invList.Count > 1)
            {
                int max = invList[0];
                int high = invList[0];
                int last = invList[0];
                int len = 0;

                // The walk covers at most descBeforeDays entries, the newest ones, even though the
                // date range can return one more.
                if (invList.Count > GlobalData.descBeforeDays)
                {
                    len = GlobalData.descBeforeDays;
                }
                else
                {
                    len = invList.Count;
                }

                // Same restock-aware walk as retrieveSellerDecreaseInfo: newest-first 3,10,2,6
                // gives 7 when 2<10 splits the runs, then 4 at the end, so data2 is 11.
                for (int i = 1; i < len; i++)
                {
                    if (invList[i] < invList[i - 1])
                    {
                        data2 += (max - last);
                        last = invList[i];
                        max = invList[i];
                    }

                    if (invList[i] > max)
                    {
                        max = invList[i];
                    }
                }

                // Adds the drop of the oldest run still open when the loop ends.
                data2 += max - last;
            }

            // Re-reads history from yesterday on, so the list normally holds yesterday's and
            // today's rows.
            now = DateTime.Now;
            now = now.AddDays(-1);
            startDate = now.ToString("yyyy/MM/dd");
            GetSellerInvByStartDay(asin, sellerID, country, startDate, out invList);
            if (invList != null && invList.Count() > 1)
            {
                // Only a fall from the older to the newer of the two latest values counts;
                // newest-first 7,10 adds 3 to data1, while 10,7 (a restock) adds nothing.
                if(invList[0] < invList[1])
                {
                    data1 += invList[1] - invList[0];
                }
            }
            dec1 = Convert.ToString(data1);
            dec2 = Convert.ToString(data2);
        }

        /// <summary>
        /// Returns seller_detail rows joined to seller names for this asin with reg_date between
        /// startDate and endDate inclusive, newest first. There is no country condition, so
        /// matching rows from any country are included.
        /// </summary>
        public static void GetSellerInfoList(string asin, string startDate, string endDate, out List<productSellerInfo> decsList)
        {
            string sqlstr = string.Empty;
            decsList = new List<productSellerInfo>();

            // The string bounds work as date bounds because the stored "yyyy/MM/dd" values sort in
            // date order.
            sqlstr = "SELECT seller_id, s.name, sd.price, inv, reg_date "
                                + " FROM  seller s,seller_detail sd   WHERE s.id = sd.seller_id  "
                                + " AND   reg_date >= @start_date  "
                                + " AND   reg_date <= @end_date  "
                                + " AND   asin = @asin "
                                + " ORDER BY reg_date desc";
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlstr;
                    cmd.Parameters.AddWithValue("@start_date", sqlText(startDate));
                    cmd.Parameters.AddWithValue("@end_date", sqlText(endDate));
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        productSellerInfo productInfo = new productSellerInfo();
                        productInfo.id = (string)dr["seller_id"];
                        productInfo.inv = (int)(long)dr["inv"];
                        productInfo.name = (string)dr["name"];
                        productInfo.price = float.Parse((string)dr["price"]);
                        productInfo.reg_date = (string)dr["reg_date"];
                        decsList.Add(productInfo);
                    }
                    dr.Close();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns the rank, cart cost and date of each daily product_detail row of this asin and
        /// country between the two dates inclusive, oldest first, ready for charting.
        /// </summary>
        public static void GetProductRankInfo(string asin, string country, string startDate, string endDate, out List<ProductInfo> productList)
        {
            string sqlstr = string.Empty;
            productList = new List<ProductInfo>();

            sqlstr = "SELECT rank, cartCost, update_date "
                                + " FROM  product_detail  "
                                + " WHERE update_date >= @start_date  "
                                + " AND   update_date <= @end_date  "
                                + " AND   asin = @asin "
                                + " AND   country = @country "
                                + " ORDER BY update_date";
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlstr;
                    cmd.Parameters.AddWithValue("@start_date", sqlText(startDate));
                    cmd.Parameters.AddWithValue("@end_date", sqlText(endDate));
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    cmd.Parameters.AddWithValue("@country", sqlText(country));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        ProductInfo productInfo = new ProductInfo();
                        productInfo.Rank = Convert.ToString((int)(long)dr["rank"]);
                        productInfo.CartCost = (string)dr["cartCost"];
                        productInfo.UpdateDate = (string)dr["update_date"];
                        productList.Add(productInfo);
                    }
                    dr.Close();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns, for each reg_date in the range, the sum of the fba values of all seller rows
        /// for this asin, as a string, with the date.
        /// </summary>
        public static void GetProductFBAInfo(string asin, string startDate, string endDate, out List<ProductInfo> productList)
        {
            string sqlstr = string.Empty;
            productList = new List<ProductInfo>();

            // GROUP BY reg_date yields one row per day; there is no country condition, so rows
            // from every country with that asin add into the sum.
            sqlstr = "SELECT reg_date, sum(fba) as f_count "
                                + " FROM  seller_detail  "
                                + "  WHERE reg_date >= @start_date  "
                                + " AND   reg_date <= @end_date  "
                                + " AND   asin = @asin "
                                + " GROUP BY reg_date";
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sqlstr;
                    cmd.Parameters.AddWithValue("@start_date", sqlText(startDate));
                    cmd.Parameters.AddWithValue("@end_date", sqlText(endDate));
                    cmd.Parameters.AddWithValue("@asin", sqlText(asin));
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        ProductInfo productInfo = new ProductInfo();
                        productInfo.FbaCount = Convert.ToString((int)(long)dr["f_count"]);
                        productInfo.UpdateDate = (string)dr["reg_date"];
                        productList.Add(productInfo);
                    }
                    dr.Close();
                }
                conn.Close();
            }
        }

        //per seller sales
        public static void retrieveRecommendProductInfoList(ref List<RecommentSellerProduct> productList)
        {
            // The country follows GlobalData.amazonType; any other type leaves it empty, so the
            // query's country conditions match only rows stored with an empty country.
            string country = string.Empty;
            if (GlobalData.amazonType == amazon_type.AMAZON_CO_JP)
            {
                country = "jp";
            }
            else if (GlobalData.amazonType == amazon_type.AMAZON_COM)
            {
                country = "us";
            }

            // Picks the latest seller_detail date a, then joins each seller's rows on that date
            // with product_detail rows of the same asin and date that have a nonzero rank. GROUP
            // BY seller_id returns one row per seller; with a single min() aggregate SQLite takes
            // the bare columns asin, price and inv from the row holding that minimum, so each
            // seller is shown with its best-ranked product.
            string sqlstr = "select sd.seller_id, s.name, s.feedback, sd.asin, sd.price, sd.inv, min(pd.rank), a.reg_date \n"
                            + "from seller s, \n"
                            + "          seller_detail sd, \n"
                            + "          product_detail pd, \n"
                            + "          (SELECT max(reg_date) as reg_date FROM seller_detail where country = @country) a \n"
                            + "where s.id = sd.seller_id \n"
                            + "and   s.country = @country and   sd.country = @country and   pd.country = @country AND   sd.asin= pd.asin \n"
                            + "AND   pd.update_date = a.reg_date \n"
                            + "AND   sd.reg_date = a.reg_date \n"
                            + "AND   pd.rank <> 0 \n"
                            + "GROUP BY sd.seller_id \n"
                            + "ORDER BY sd.seller_id, a.reg_date \n";

            string sqlstr_bak = string.Empty;
            // The caller's list is emptied first, so it ends up holding only this query's results.
            productList.Clear();
            using (SQLiteConnection conn = new SQLiteConnection(config.DataSource))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    try
                    {
                        conn.Open();
                        cmd.Connection = conn;
                        cmd.CommandText = sqlstr;
                        cmd.Parameters.AddWithValue("@country", country);
                        SQLiteDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            RecommentSellerProduct recommentSeller = new RecommentSellerProduct();
                            recommentSeller.seller_id = (string)dr["seller_id"];
                            recommentSeller.seller_name = (string)dr["name"];
                            // feedback was bound through sqlText and is stored as text, so it is
                            // read back with a string cast.
                            recommentSeller.seller_feedback = (string)dr["feedback"];
                            recommentSeller.asin = (string)dr["asin"];
                            recommentSeller.price = (string)dr["price"];
                            recommentSeller.inv = Convert.ToString((int)(long)dr["inv"]);
                            productList.Add(recommentSeller);
                        }
                        dr.Close();
                    }
                    catch (SQLiteException sex)
                    {
                        GlobalData.gLogger.Info("retrieveRecommendProductInfoList err" + sex.Message);
                        GlobalData.gLogger.Info(sex.StackTrace);
                    }
                }
                conn.Close();
            }
        }

    }
}
