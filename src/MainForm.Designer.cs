using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using AmaCheck.Common;
using NLog;

namespace AmaCheck
{
    partial class MainForm
    {
        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージード リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        #endregion

        private DataGridView dataGrid_asin;
        public CheckBox checkBox_jp;
        public CheckBox checkBox_us;
        private TextBox textBox_filter_recom_goods;
        private BrightIdeasSoftware.ObjectListView olvMain_recom_product;
        string recommend_asin;
        
        private void recomProductToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(fenleliaLibAmazon.constAmazonGpProductUrl + recommend_asin);
        }

        private void recomProductDetailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DetailForm d = new DetailForm(AmaCheck.Common.GlobalData.amazonProductDic[recommend_asin]);
            d.ShowDialog();
        }
               

        private void textFilter_recommend_product_changed(object sender, EventArgs e)
        {
            TimedFilter(olvMain_recom_product, textBox_filter_recom_goods.Text);
        }

        private void contextMenuStrip_select_popup_Opening(object sender, CancelEventArgs e)
        {

        }
        private String ExtractFirstInt(String str,String search){
               int demo = str.IndexOf(search);
               return str.Substring(0, demo);
        }
        private void SellerProductGrid_compare(object sender, DataGridViewSortCompareEventArgs e)
        {
            string textcell_str = e.CellValue1 as string;
            int value1_int = 0;
            int value2_int = 0;
            if (textcell_str != null)
            {
                string value1_str = (string)e.CellValue1;
                string value2_str = (string)e.CellValue2;
                if (value2_str == null) return ;

                if (value1_str.IndexOf("-") >= 0 ){
                        value1_str = ExtractFirstInt(value1_str, "-");
                    }
                    if (value2_str.IndexOf("-") >= 0 ){
                        value2_str = ExtractFirstInt(value2_str, "-");
                    }
                if (value1_str.IndexOf("位") > 0) //Rank:5000 like this
                {
                    value1_str = value1_str.Trim(new char[] {'位'});
                    value2_str = value2_str.Trim(new char[] {'位'});
                    value1_int = int.Parse(value1_str);
                    value2_int = int.Parse(value2_str);
                    e.SortResult = value1_int.CompareTo(value2_int);
                    e.Handled = true;

                }else if (value1_str.IndexOf("件") > 0)
                {
                    value1_str = value1_str.Trim(new char[] {'件'});
                    value2_str = value2_str.Trim(new char[] {'件'});
                    value1_int = int.Parse(value1_str);
                    value2_int = int.Parse(value2_str);
                    e.SortResult = value1_int.CompareTo(value2_int);
                    e.Handled = true;
                    
                       
                }
                else
                {
                    float ol = 0;
                    var r1 = float.TryParse(value1_str, out ol);
                    var r2 = float.TryParse(value2_str, out ol);
                    if (r1 || r2)
                    {
                        if (value1_str == string.Empty) value1_str = "0";
                        value1_int = (int)float.Parse(value1_str);
                        if (value2_str == string.Empty) value2_str = "0";
                        value2_int = (int)float.Parse(value2_str);
                        e.SortResult = value1_int.CompareTo(value2_int);
                        e.Handled = true;
                    }
                    else
                    {
                        e.SortResult = String.Compare(textcell_str, (string)e.CellValue2,
                            StringComparison.CurrentCultureIgnoreCase);
                        e.Handled = true;
                    }

                }
                
               
               
            }
            else
            {

                IComparable comparable = e.CellValue1 as IComparable;
                if (comparable != null)
                {
                    e.SortResult = comparable.CompareTo(e.CellValue2);
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
        }

        private void checkBox_us_click(object sender, EventArgs e)
        {
            if (checkBox_us.Checked)
            {

                if (cancelCatchThread() == false)
                {
                    checkBox_us.Checked = false;
                    return;

                }
                if (AmaCheck.Common.GlobalData.sellerProductCatch != null)
                {
                    AmaCheck.Common.GlobalData.sellerProductCatch.Stop();
                }
                dataGrid_asin.Rows.Clear();
                GlobalData.amazonType = amazon_type.AMAZON_COM;
                checkBox_jp.Checked = false;
                fenleliaLibAmazon.constAmazonDomainUrl = "http://www.amazon.com";
                fenleliaLibAmazon.RefreshURL();
                GlobalData.modifyRegistry.Write("COUNTRY", "us");
                RefreshControlData();
            }
        }

        private void checkBox_jp_click(object sender, EventArgs e)
        {
            if (checkBox_jp.Checked)
            {
                if (cancelCatchThread() == false)
                {
                    checkBox_jp.Checked = false;
                    return;

                }
                if (AmaCheck.Common.GlobalData.sellerProductCatch != null)
                {
                    AmaCheck.Common.GlobalData.sellerProductCatch.Stop();
                }

                dataGrid_asin.Rows.Clear();
                GlobalData.amazonType = amazon_type.AMAZON_CO_JP;
                fenleliaLibAmazon.constAmazonDomainUrl = "http://www.amazon.co.jp";
                fenleliaLibAmazon.RefreshURL();
                GlobalData.modifyRegistry.Write("COUNTRY", "jp");
                checkBox_us.Checked = false;
                RefreshControlData();
            }
        }

        private void checkBox_jp_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void asinDatagrid_sort_compare(object sender, DataGridViewSortCompareEventArgs e)
        {
            int columnNum = e.Column.Index;
            if (columnNum == 7 || columnNum == 8)
            {
                return;
            }
            else if (columnNum == 0 || columnNum == 4 || columnNum == 5)
            {
                float ol = 0;
                float oll = 0;
                var r1 = float.TryParse(e.CellValue1.ToString(), out ol);
                var r2 = float.TryParse(e.CellValue2.ToString(), out oll);
                if (r1 || r2)
                    e.SortResult = ol.CompareTo(oll);

            }
            else
            {
                string xx = e.CellValue1.ToString();
                string yy = e.CellValue2.ToString();
                e.SortResult = xx.CompareTo(yy);
            }
            e.Handled = true;
        }
       
    }
}
