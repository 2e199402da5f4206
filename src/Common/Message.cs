/*
 * Collects the user-facing strings as static fields. There is one English prompt for the CSV path;
 * the rest are Japanese grid headers, fetch status texts, confirmation questions and result
 * notices. They are fields, not constants, so any code can change them while the program runs.
 */
using System;

namespace AmaCheck.Common
{
    public static class Message
    {
        // public for csv message
        public static String MSG_INPUT_CSV_PATH = "Please input csv file path.";

        /// <summary>
        /// These eleven header texts match HeaderList.ProductItemHeader entry for entry.
        /// </summary>
        public static string MAIN_GRID_HEADER_ID = "ID";
        public static string MAIN_GRID_HEADER_ASIN = "ASIN";
        public static string MAIN_GRID_HEADER_IMG = "画像";
        /// <summary>
        /// Same text as MAIN_GRID_HEADER_IMG under a second name.
        /// </summary>
        public static string MSG_IMAGE = "画像";
        public static string MAIN_GRID_HEADER_PRODUCT_NAME = "商品名";
        public static string MAIN_GRID_HEADRE_FBA = "FBA数";
        public static string MAIN_GRID_HEADER_INV = "在庫数";
        public static string MAIN_GRID_HEADER_CART_COST = "カート価格";
        public static string MAIN_GRID_HEADER_DECREASE1 = "減少1";
        public static string MAIN_GRID_HEADER_DECREASE2 = "減少2";
        public static string MAIN_GRID_HEADER_UPDATE_DATE = "更新日";
        public static string MAIN_GRID_HEADER_STATUS = "取得状況";

        /// <summary>
        /// Status texts for an ASIN's acquisition state: period ended, in progress, fetched, failed
        /// and restarted.
        /// </summary>
        public static string MSG_FINISH_ACQUISITION_PERIOD = "取得期間終了";
        public static string MSG_NON_FINISH_ACQUISITION_PERIOD = "取得中";
        public static string MSG_FINISH_FETCH = "取得完了";
        public static string MSG_FAIL_FETCH = "取得失敗";
        public static string MSG_RESTART_ACQUISITION = "取得再開";
        public static string MSG_DETAIL = "詳細";
        public static string MSG_RANK = "ランキング";
        public static string MSG_SELLER_COUNT = "出品者数";
        public static string MSG_NO_HAVE_SELLER = "FBAセラーなし";

        /// <summary>
        /// Legend for the two decrease columns: Decrease1 is the decrease in the most recent fetch,
        /// and Decrease2 is the decrease from a set date up to today.
        /// </summary>
        public static string MSG_LABEL_NOTIFICATION = "減少1：最近取得分の減少数   減少2：設定日～本日までの減少数";

        public static string MSG_INPUT_ASIN = "ASIN貼り付けてください";

        public static string MSG_REMOVE_NO_FBA_SELLER = "FBAセラーの居ないASINを削除";
        public static string MSG_REMOVE_SELECT_REMOVE_CHECK = "削除を選択したASIN削除";

        public static string MSG_REMOVE_CHECKED_ASIN = "選択されたASINを削除してもよろしいでしょうか？";
        public static string MSG_IMPORT_QUESTION = "情報";
        /// <summary>
        /// The embedded \n breaks each confirmation into a statement line and a question line.
        /// </summary>
        public static string MSG_QT_REMOVE_NO_FBA_SELLER = "FBAセラーの居ないASINを削除します。\nよろしいですか？";
        public static string MSG_STOP_AMAZON_FETCH = "AMAZONからの取得を終了します。\nよろしいですか？";
        public static string MSG_START_AMAZON_FETCH = "AMAZONからの取得を開始します。\nよろしいですか？";

        public static string MSG_NO_SELECTED_ASIN = "選択されたASINはありません。";
        public static string MSG_START_SELECTED_AMAZON_FETCH = "チェックした商品の在庫取得を開始します。\nよろしいですか？";
        public static string MSG_CANCEL_FECTCH = "取得キャンセル";
        public static string MSG_APP_IS_EXPIRED = "試用期間が満了しました！";

        /// <summary>
        /// Asks, while a fetch thread is still running, whether to end the inventory fetch.
        /// </summary>
        public static string MSG_HAVE_IS_ALIVE_THREAD = "現在在庫取得中です。　在庫取得を終了しますか？";

        public static string MSG_PAYPAL_SUCCESS = "PayPal決済に成功しました。";
        public static string MSG_PAYPAL_FAIL = "PayPal決済に失敗しました。";

        public static string MSG_EMAIL_SEND_FAIL = "失敗しました。";
        public static string MSG_EMAIL_SEND_SUCCESS = "成功しました。";

        /// <summary>
        /// Paired texts for inventory fetching and for ASIN fetching, each in a running form and a
        /// finished form.
        /// </summary>
        public static string MSG_FETCH_STATUS_DOING = "在庫取得中。";
        public static string MSG_FETCH_STATUS_FINISHED = "在庫取得終了。";

        public static string MSG_ASIN_FETCH_STATUS_DOING = "ASIN取得中。";
        public static string MSG_ASIN_FETCH_STATUS_FINISHED = "ASIN取得終了。";

        public static string MSG_STOP_SELLER_PRODUCT_FETCH = "ASIN取得を終了します。\nよろしいですか？";
        public static string MSG_START_SELLER_PRODUCT_FETCH = "ASIN取得を開始します。\nよろしいですか？";

        public static string MSG_HAVE_IS_ALIVE_SELLER_PRODUCT_ASIN_THREAD = "現在在ASIN得中です。　ASIN取得を終了しますか？";

        /// <summary>
        /// Asks before adding the checked ASINs to the ASIN management list.
        /// </summary>
        public static string MSG_ADD_SEL_ASIN_INTO_ASIN_LIST = "チェックしたASINをASIN管理に加える。\nよろしいですか？";

        public static string MSG_INPUT_EMAIL_ADDR = "メールアドレスを入力してください";
        public static string MSG_SEND_MAIL_FAIL = "メールの送信ができません。";

        public static string MSG_UPDATE_RECOMMEND_PRODUCT_LIST = "おすすめ商品のリストが更新されました。";

        public static string MSG_CANNOT_CONNECT_SERVER = "サーバに接続できませんでした。";

        public static string MSG_IS_NOT_ACCOUNTING = "まだ課金されていません。";

        public static string MSG_NOW_SEARCHING = "現在検索中です";

        public static string MSG_NOW_PROCESS_RUNING = "現在起動中です";

        /// <summary>
        /// Window titles for the trial edition and for the full product edition.
        /// </summary>
        public static string MSG_APP_TITLE_TEST = "AmaCheck 試用版";

        public static string MSG_APP_TITLE_PRODCUT = "AmaCheck 製品版";

        public static string MSG_LOADING_DATA = "データをローディングしています";

        /// <summary>
        /// Shown when a fetch returned no data.
        /// </summary>
        public static string MSG_NO_RESULT = "取得したデータがありません";
    }

}
