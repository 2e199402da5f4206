/*
 * Static helpers that query the account server over HTTP by email and reduce each answer to a code
 * or flag. CheckSignIn with a form also walks the returned entries, sets the Japan and America
 * flags in GlobalData, and may show a modal alert before showing the main form. The other checks
 * only test the raw response text for a marker word. SetPayPal wraps the payment dialog.
 */
using System;
using AmaCheck.Common;
using AmaCheck.UI;
using System.Web;
using System.Windows.Forms;
using Newtonsoft.Json;


namespace AmaCheck.Utility
{
    public static class ServerInfo
    {
        /// <summary>
        /// Returns -1 when the server gave no response and 0 when the text lacks "success" or
        /// parsing throws. It returns 2 when an entry of type 0 is reached. Otherwise it returns 1,
        /// including when an entry without a location stops the scan early.
        /// </summary>
        public static int CheckSignIn(string email, MainForm mainform)
        {
            int result = 1;
            bool bRetGrp = false;
            
            crifanLib m_crifanlib = new crifanLib();
            string url = GlobalData.server_domain + "?sp=is_signed&condition=old&email=" + email;
            string respStr = m_crifanlib.getUrlRespHtml_multiTry(url, ref bRetGrp);

            if (respStr == string.Empty)
            {
                return -1;
            }

            if (respStr.IndexOf("success") != -1)
            {
                try
                {
                    ResponseData data = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseData>(respStr);
                    int datawidth = data.Data.Count;
                    bool japan_check = false;
                    bool america_check = false;
                    string usage_jp = string.Empty;
                    string usage_us = string.Empty;

                    // Example: a single entry whose location contains 日本, with type 2 and a
                    // non-empty period, sets japan_check, usage_jp and GlobalData.japan_enable.
                    // The alert is then shown and the method returns 1.
                    for (int j = 0; j < datawidth; j++)
                    {
                        if (data.Data[j].User_type == 0)
                        {
                            return 2;
                        }
                        if (data.Data[j].Location == null)
                        {
                            result = 1;
                            return result;
                        }
                        // A null period also passes this test, since only the empty string is
                        // excluded.
                        if (data.Data[j].User_type == 2 && data.Data[j].Usage_period != string.Empty)
                        {
                            if (data.Data[j].Location.IndexOf("日本") != -1)
                            {
                                japan_check = true;
                                usage_jp = data.Data[j].Usage_period;
                            }
                            if (data.Data[j].Location.IndexOf("アメリカ") != -1)
                            {
                                america_check = true;
                                usage_us = data.Data[j].Usage_period;
                            }
                        }
                        if (data.Data[j].Location.IndexOf("日本") != -1)
                        {
                            GlobalData.japan_enable = true;
                        }
                        if (data.Data[j].Location.IndexOf("アメリカ") != -1)
                        {
                            GlobalData.america_enable = true;
                        }
                    }

                    // The alert is modal, so the form is shown only after the user closes it; the
                    // done flag is set before the alert opens.
                    if (japan_check || america_check)
                    {
                        mainform.done = true;
                        SignOutAlert m_alert = new SignOutAlert(japan_check, america_check, usage_jp, usage_us);
                        m_alert.ShowDialog();
                        mainform.Show();
                    }

                    result = 1;
                }
                catch (Exception ex)
                {
                    GlobalData.gLogger.Info("CheckSignIn exception : " + ex.Message);
                    result = 0;
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Returns true only if the response text contains "success" anywhere; it does no parsing
        /// or region handling.
        /// </summary>
        public static bool CheckSignIn(string email)
        {
            bool result = true;
            bool bRetGrp = false;

            crifanLib m_crifanlib = new crifanLib();
            string url = GlobalData.server_domain + "?sp=is_signed&condition=old&email=" + email;
            string respStr = m_crifanlib.getUrlRespHtml_multiTry(url, ref bRetGrp);

            if (respStr.IndexOf("success") != -1)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns true only if the response text contains "expired" anywhere.
        /// </summary>
        public static bool CheckIsExpired(string email)
        {
            bool result = true;
            bool bRetGrp = false;

            crifanLib m_crifanlib = new crifanLib();
            string url = GlobalData.server_domain + "?sp=check_is_expired&email=" + email;
            string respStr = m_crifanlib.getUrlRespHtml_multiTry(url, ref bRetGrp);

            if (respStr.IndexOf("expired") != -1)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Shows the payment window modally and returns true only when it closes with
        /// DialogResult.OK.
        /// </summary>
        public static bool SetPayPal()
        {
            bool result = true;
            PayPal_Web web_window = new PayPal_Web();
            web_window.ShowDialog();

            if (web_window.result == DialogResult.OK)
                result = true;
            else
                result = false;

            return result;
        }

    }
}
