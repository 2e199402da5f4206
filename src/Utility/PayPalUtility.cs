/*
 * Drives a payment round trip for the current user. Payment records the last payment date the
 * server reports, opens the payment page in the browser, and starts a background thread that polls
 * the server until that date changes. After the change, the thread re-reads the user's sign-up
 * entries and sets the region flags in GlobalData. It then updates the main form's region
 * checkboxes on the UI thread and stores a setup date and a marker value in the registry. Payment
 * must run first, because the watcher compares against the date it saves.
 */
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System;
using AmaCheck.Common;
using Message = AmaCheck.Common.Message;

namespace AmaCheck.Utility
{
    class PayPalUtility
    {
        public DialogResult result = DialogResult.Yes;

        private MainForm m_parentform = null;
        private Thread myThread = null;
        /// <summary>
        /// Date the server reported before payment; the watcher treats any different value as a
        /// completed payment. It stays empty if the first response was not a success.
        /// </summary>
        private string lastPayDate = string.Empty;
        public PayPalUtility(MainForm form){
            m_parentform = form;
        }

        /// <summary>
        /// Runs on the caller's thread. An empty server response shows a connection error and
        /// returns without opening the browser or starting the watcher.
        /// </summary>
        public void Payment(){
            bool bRetGrp = false;
            
            crifanLib m_crifanlib = new crifanLib();
            string url = GlobalData.server_domain + "?sp=get_lastpaydate&email=" + GlobalData.user_email;

            string respStr = m_crifanlib.getUrlRespHtml_multiTry(url, ref bRetGrp);

            if (respStr == string.Empty)
            {
                MessageBox.Show(Message.MSG_CANNOT_CONNECT_SERVER, Message.MSG_IMPORT_QUESTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            else { 
                PayPalResponseData data = Newtonsoft.Json.JsonConvert.DeserializeObject<PayPalResponseData>(respStr);
                if (data.Result == "success")
                {
                    lastPayDate = data.LastPaydate;
                }
                // The browser opens even when the server did not report success, in which case
                // lastPayDate stays empty.
                Process.Start(GlobalData.paypal_url + "&email=" + GlobalData.user_email);
                // Polling runs on a separate thread so the form stays responsive while the user
                // pays.
                myThread = new Thread(new ThreadStart(CheckPayPalStatus));
                myThread.Start();
            }
        }

        /// <summary>
        /// Background-thread body started by Payment.
        /// </summary>
        public void CheckPayPalStatus()
        {
            bool bRetGrp = false;
            string url = string.Empty;

            crifanLib m_crifanlib = new crifanLib();

            url = GlobalData.server_domain + "?sp=get_lastpaydate&email=" + GlobalData.user_email;

            string respStr = m_crifanlib.getUrlRespHtml_multiTry(url, ref bRetGrp);
            PayPalResponseData data2 = Newtonsoft.Json.JsonConvert.DeserializeObject<PayPalResponseData>(respStr);
            // Polls with no delay between requests until the reported date differs from
            // lastPayDate. An empty response keeps the previous data and retries.
            while (lastPayDate == data2.LastPaydate)
            {
                respStr = m_crifanlib.getUrlRespHtml_multiTry(url, ref bRetGrp);
                if (respStr != string.Empty)
                {
                    data2 = Newtonsoft.Json.JsonConvert.DeserializeObject<PayPalResponseData>(respStr);
                }
            }

            url = GlobalData.server_domain + "?sp=is_signed&condition=old&email=" + GlobalData.user_email;

            respStr = m_crifanlib.getUrlRespHtml_multiTry(url, ref bRetGrp);

            if (respStr != string.Empty)
            {
                // Detects success by searching the raw text for a substring, not by reading the
                // parsed Result field.
                if (respStr.IndexOf("success") != -1)
                {
                    try
                    {
                        ResponseData data = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseData>(respStr);
                        int datawidth = data.Data.Count;
                        string usage_jp = string.Empty;
                        string usage_us = string.Empty;

                        for (int j = 0; j < datawidth; j++)
                        {
                            // Entries are processed in order, and the first entry of type 0 or
                            // without a location ends the scan. Flags already set by earlier
                            // entries are kept.
                            if (data.Data[j].User_type == 0)
                            {
                                break;
                            }
                            m_parentform.Text = Message.MSG_APP_TITLE_PRODCUT;

                            if (data.Data[j].Location == null)
                            {
                                break;
                            }

                            if (data.Data[j].User_type == 2 && data.Data[j].Usage_period != string.Empty)
                            {
                                if (data.Data[j].Location.IndexOf("日本") != -1)
                                {
                                    usage_jp = data.Data[j].Usage_period;
                                }
                                if (data.Data[j].Location.IndexOf("アメリカ") != -1)
                                {
                                    usage_us = data.Data[j].Usage_period;
                                }
                            }
                            // A location containing 日本 enables Japan and one containing アメリカ
                            // enables America; a single entry may enable both.
                            if (data.Data[j].Location.IndexOf("日本") != -1)
                            {
                                GlobalData.japan_enable = true;
                            }
                            if (data.Data[j].Location.IndexOf("アメリカ") != -1)
                            {
                                GlobalData.america_enable = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalData.gLogger.Info("CheckSignIn exception : " + ex.Message);
                    }
                }
            }
            // Payment is taken as completed, so the expired flag is cleared whatever the sign-up
            // check returned.
            GlobalData.isExpired = false;

            // Checkbox changes go through BeginInvoke because this method runs off the UI thread.
            // The call is only queued, so the registry writes below may finish before it runs.
            m_parentform.BeginInvoke(new MethodInvoker(() =>
            {
                m_parentform.checkBox_jp.Enabled = GlobalData.japan_enable;
                m_parentform.checkBox_us.Enabled = GlobalData.america_enable;

                if (GlobalData.japan_enable)
                {
                    m_parentform.checkBox_jp.Checked = true;
                }
                // Japan is checked when it is enabled; otherwise the US box is checked, even if
                // America is not enabled either.
                if (!GlobalData.japan_enable)
                {
                    m_parentform.checkBox_us.Checked = true;
                }
                m_parentform.DisableAllControl();
                m_parentform.InitializeControlData();
            }
                ));

            string path = "SOFTWARE\\Microsoft\\Internet Explorer\\";
            // In a custom format string, '/' becomes the current culture's date separator, so the
            // stored text depends on the machine's regional settings.
            string setup_date = System.DateTime.Now.ToString("yyyy/MM/dd");
            // Goes to the registry helper's default subkey, while the next write goes to the given
            // path under HKEY_CURRENT_USER.
            GlobalData.modifyRegistry.Write("SETUP_DATE", setup_date);
            GlobalData.modifyRegistry.Write(path, "ch_tiger", "2");
        }
    }
}
