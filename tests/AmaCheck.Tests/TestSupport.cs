/*
 * Base for the test classes: it gives each test a fresh program state and ways to drive the main
 * window. The constructor clears the registry settings, deletes the program's database file,
 * starts the standIn server on a free loopback port and resets GlobalData settings. Dispose
 * cancels the fetch pool, disposes the window and stops the server. Tests start with StartProgram
 * or StartPaid, call handlers with Click and read private fields with Field, both by reflection.
 * Answer handles dialogs from a WinForms Timer while a blocking call pumps messages. Parallel runs
 * are disabled because all tests share GlobalData, the registry and the database file.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AmaCheck;
using AmaCheck.Common;
using AmaCheck.Utility;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AmaCheck.Tests
{
    /// <summary>
    /// Starts the program as Program.Start does, behind the licence check, on a fresh database, with
    /// the stand-in server and its data file on a free loopback port.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        protected readonly StandIn.Server standIn;
        protected readonly string folder;
        protected MainForm form;
        /// <summary>
        /// Texts of the message boxes Answer has closed, in the order they appeared.
        /// </summary>
        public readonly List<string> answeredTexts = new List<string>();

        protected ProgramTest()
        {
            // A unique folder per test, so exported and imported files do not collide.
            folder = Path.Combine(Path.GetTempPath(), "amacheck-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            // Every value under the program's settings key is deleted, so the stored country and
            // other settings do not carry over between tests.
            using (RegistryKey settings = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\FBAManager\\"))
            {
                foreach (string name in settings.GetValueNames())
                    settings.DeleteValue(name);
            }
            Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\").Close();
            // Deleting the database beside the program assembly makes the start create new tables.
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "AmaCheck.db"));

            int port = FreePort();
            // The server serves its data from store.json beside the test assembly.
            standIn = new StandIn.Server(port, Path.Combine(Path.GetDirectoryName(typeof(ProgramTest).Assembly.Location), "store.json"));
            standIn.Start();
            // The server base URL is passed through this variable; the unreachable-server test
            // overrides it.
            Environment.SetEnvironmentVariable("STANDIN_BASE_URL", "http://127.0.0.1:" + port);
            // These statics outlive each test in the same process, so their defaults are restored
            // here.
            GlobalData.japan_enable = GlobalData.america_enable = false;
            GlobalData.descBeforeDays = GlobalData.defualt_descBeforeDays;
            GlobalData.fetchPeriod = GlobalData.defualt_fetchPeriod;
            GlobalData.isDownloadImage = GlobalData.defualt_isDownloadImage;
            GlobalData.user_email = string.Empty;
        }

        /// <summary>Starts the program, acknowledging the expired-trial notice as a person would.</summary>
        protected MainForm StartProgram()
        {
            // Program.Start shows the expired-trial box before returning, so it runs inside Answer
            // with OK.
            Answer(DialogResult.OK, () => form = Program.Start());
            form.Show();
            return form;
        }

        /// <summary>Starts the program and lets the test record a payment, so the controls open as after paying.</summary>
        protected MainForm StartPaid()
        {
            StartProgram();
            // The payment is recorded under the email the start set. One status check then runs on
            // the test thread, and Pump waits for the tab control to become enabled.
            standIn.RecordPayment(GlobalData.user_email, "2026/12/01");
            new PayPalUtility(form).CheckPayPalStatus();
            Pump(() => Field<TabControl>("tabControl").Enabled);
            return form;
        }

        public void Dispose()
        {
            // Any fetch still running is cancelled before the window it updates is disposed.
            GlobalData.catchPool.Cancel();
            if (form != null)
                form.Dispose();
            standIn.Stop();
        }

        protected static int FreePort()
        {
            // Port 0 lets the OS choose a free loopback port, which is read and then released.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        protected static void Pump(Func<bool> done, int seconds = 60)
        {
            // Checks done every 10 ms while pumping messages, so timers and work posted to the UI
            // thread can run; the assertion fails the test after the deadline.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs action; each question box it shows is answered with the given button, and each file
        /// dialog with fileName, as a person would.
        /// </summary>
        protected void Answer(DialogResult answer, Action action, string fileName = null)
        {
            // A WinForms Timer ticks on the UI thread only while action pumps messages, as a modal
            // box's own loop does. 50 ms is just the polling interval.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Copied to a list first, because closing a form changes OpenForms during the
                // loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open.GetType().Name == "MessageBoxForm")
                    {
                        // The box's text is read from its private field before it is closed with
                        // the given result.
                        FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        answeredTexts.Add((string)text.GetValue(open));
                        open.DialogResult = answer;
                        open.Close();
                    }
                    else if (fileName != null && open != form)
                    {
                        // The mnemonic ampersand is stripped before matching. Forms without an
                        // Open or Save button are skipped.
                        Button openOrSave = Controls(open).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save");
                        if (openOrSave == null)
                            continue;
                        // The editable combo box is taken as the file-name box.
                        Controls(open).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                        openOrSave.PerformClick();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopped in finally, so a failing action does not leave the timer answering
                // dialogs of later tests.
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// Depth-first walk of every control under parent, parent itself excluded.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }

        /// <summary>Calls one of the main window's event handlers, as its control would.</summary>
        protected void Click(string handler, object sender = null, EventArgs args = null)
        {
            // The defaults mirror a plain click: the form as sender and empty args.
            Call(form, handler, sender ?? form, args ?? EventArgs.Empty);
        }

        protected static void Call(object owner, string method, params object[] args)
        {
            // GetMethod returns null for an unknown name, so Invoke then throws
            // NullReferenceException. An exception from the handler arrives wrapped in
            // TargetInvocationException.
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(owner, args);
        }

        protected DataGridView AsinGrid { get { return Field<DataGridView>("dataGrid_asin"); } }

        protected T Field<T>(string name)
        {
            return Field<T>(form, name);
        }

        protected static T Field<T>(object owner, string name)
        {
            // Reads an instance field by name, public or private. An unknown name throws here as
            // well.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Runs SQL with the values bound as @p0, @p1, ...</summary>
        protected static void Execute(string sql, params object[] values)
        {
            // Each call opens its own connection to the program's database.
            using (SQLiteConnection conn = new SQLiteConnection(crifanLibAmazon.config.DataSource))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        protected static string Day(int daysAgo)
        {
            // The same date text the product and seller rows store; Day(0) is today.
            return DateTime.Now.AddDays(-daysAgo).ToString("yyyy/MM/dd");
        }

        /// <summary>Stores a product of the current day with its sellers, as a fetch does.</summary>
        protected static AmazonProductInfo StoreProduct(string asin, string title, string country, params crifanLibAmazon.productSellerInfo[] sellers)
        {
            // The price, rank and review count are fixed, and the tests' expected texts depend on
            // them.
            AmazonProductInfo product = new AmazonProductInfo { asin = asin, title = title, cartCost = "1980", rank = 100, reviewNumber = 3, country = country, create_date = Day(0) };
            product.sellerInfo = new List<crifanLibAmazon.productSellerInfo>(sellers);
            // The test fails at once if the write is refused.
            Assert.True(DBUtility.upgradeProductAndSellerInfo(product));
            return product;
        }

        /// <summary>Stores a seller's stock of a product on an earlier day, as that day's fetch did.</summary>
        protected static void StoreSellerDay(string sellerId, string asin, int inv, int daysAgo)
        {
            // Each row is an FBA offer at price 1980 in the jp store, dated daysAgo days back.
            Execute("insert into seller_detail (seller_id, asin, price, inv, fba, reg_date, country) values (@p0, @p1, '1980', @p2, 1, @p3, 'jp')",
                sellerId, asin, inv, Day(daysAgo));
        }

        protected static crifanLibAmazon.productSellerInfo Seller(string id, int fba, int inv)
        {
            // The name is the ID with a fixed prefix; price and feedback are the same for every
            // seller.
            return new crifanLibAmazon.productSellerInfo { id = id, name = "店" + id, price = 1980, fba = fba, inv = inv, feedback = "95%" };
        }
    }
}
