/*
 * Covers start-up: the database tables, the licence answer from the standIn server, the payment
 * poll that enables the window, and what happens when the server cannot be reached. Each test
 * starts through StartProgram, which answers the start-up message box and records its text in
 * answeredTexts.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using AmaCheck.Common;
using Message = AmaCheck.Common.Message;
using AmaCheck.Utility;
using BrightIdeasSoftware;
using Xunit;

namespace AmaCheck.Tests
{
    public class StartTests : ProgramTest
    {
        [Fact]
        public void StartCreatesTheTablesThatDBUtilityUses()
        {
            StartProgram();
            // The seller is read back with the stock it was stored with, so the tables created at
            // start match what DBUtility writes.
            StoreProduct("B00JPTEST01", "ボトル", "jp", Seller("S1", 1, 4));

            Dictionary<string, AmazonProductInfo> stored = new Dictionary<string, AmazonProductInfo>();
            DBUtility.retrieveProductInfoList(ref stored);
            Assert.Equal("ボトル", stored["B00JPTEST01"].title);
            Assert.Equal("1980", stored["B00JPTEST01"].cartCost);
            Assert.Equal(4, stored["B00JPTEST01"].sellerInfo[0].inv);
        }

        [Fact]
        public void RefusedLicenceOpensAsExpiredTrialWithOnlyPaymentAndHelp()
        {
            StartProgram();

            // With no payment recorded, the title, the single notice shown at start and the
            // expired flag all give the trial state.
            Assert.Equal(Message.MSG_APP_TITLE_TEST, form.Text);
            Assert.Equal(new[] { Message.MSG_APP_IS_EXPIRED }, answeredTexts);
            Assert.True(GlobalData.isExpired);
            // Everything is disabled except the payment and help menu items.
            Assert.False(Field<TabControl>("tabControl").Enabled);
            Assert.False(Field<ToolStripMenuItem>("fetchToolStripMenuItem").Enabled);
            Assert.True(Field<ToolStripMenuItem>("cetifySerialToolStripMenuItem").Enabled);
            Assert.True(Field<ToolStripMenuItem>("helpToolStripMenuItem").Enabled);
        }

        [Fact]
        public void RecordedPaymentEnablesTheControlsAndLoadsTheData()
        {
            StartProgram();
            StoreProduct("B00JPTEST01", "ボトル", "jp", Seller("S1", 1, 4));
            // The poll runs on its own thread. The 300 ms wait lets it pass at least once before
            // any payment exists, while the tabs are still disabled.
            Thread polling = new Thread(new PayPalUtility(form).CheckPayPalStatus);
            polling.Start();
            Thread.Sleep(300);
            Assert.False(Field<TabControl>("tabControl").Enabled);

            // Once the payment is recorded, a later poll enables the tab control. Pump keeps
            // messages flowing until then, or fails after 60 seconds.
            standIn.RecordPayment(GlobalData.user_email, "2026/12/01");
            Pump(() => Field<TabControl>("tabControl").Enabled);

            Assert.True(Field<ToolStripMenuItem>("fetchToolStripMenuItem").Enabled);
            Assert.Single(Field<ObjectListView>("olvMain").Items);
            Assert.Equal("B00JPTEST01", (string)Field<DataGridView>("dataGrid_asin")[2, 0].Value);
        }

        [Fact]
        public void UnreachableServerLeavesTheProgramDisabledAndPaymentSaysSo()
        {
            // The base URL points at a port FreePort has just released.
            System.Environment.SetEnvironmentVariable("STANDIN_BASE_URL", "http://127.0.0.1:" + FreePort());
            StartProgram();

            Assert.Equal(new[] { Message.MSG_CANNOT_CONNECT_SERVER }, answeredTexts);
            Assert.False(Field<TabControl>("tabControl").Enabled);

            // The payment menu item contacts the server again and shows the same connection
            // message.
            Answer(DialogResult.OK, () => Click("cetifySerialToolStripMenuItem_Click"));
            Assert.Equal(Message.MSG_CANNOT_CONNECT_SERVER, answeredTexts[1]);
        }
    }
}
