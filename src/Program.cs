using System;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using AmaCheck.Common;
using Message = AmaCheck.Common.Message;
using AmaCheck.Utility;

namespace AmaCheck
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(Start());
        }

        /// <summary>
        /// Prepares the shared data and the database, opens the main window and checks the licence.
        /// </summary>
        public static MainForm Start()
        {
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            GlobalData.Initialize();
            crifanLibAmazon.config.DataSource = "Data Source=" + Path.Combine(folder, "AmaCheck.db");
            CreateTables(Path.Combine(folder, "schema.sql"));

            MainForm form = new MainForm();
            CheckLicence(form);
            return form;
        }

        /// <summary>
        /// Creates the tables that are missing, from the schema file shipped beside the program.
        /// </summary>
        public static void CreateTables(string schemaPath)
        {
            using (SQLiteConnection conn = new SQLiteConnection(crifanLibAmazon.config.DataSource))
            using (SQLiteCommand cmd = new SQLiteCommand(File.ReadAllText(schemaPath), conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A paid user gets the stores the server granted; a trial user the whole program until the
        /// trial expires. Expired, or with no answer from the server, the program stays disabled.
        /// </summary>
        private static void CheckLicence(MainForm form)
        {
            int result = ServerInfo.CheckSignIn(GlobalData.user_email, form);
            if (result == 1)
            {
                form.Text = Message.MSG_APP_TITLE_PRODCUT;
                form.checkBox_jp.Enabled = GlobalData.japan_enable;
                form.checkBox_us.Enabled = GlobalData.america_enable;
                form.InitializeControlData();
                return;
            }

            form.Text = Message.MSG_APP_TITLE_TEST;
            if (result == -1)
            {
                MessageBox.Show(Message.MSG_CANNOT_CONNECT_SERVER, Message.MSG_IMPORT_QUESTION, MessageBoxButtons.OK);
                form.DisableAllControl();
                return;
            }

            GlobalData.isExpired = ServerInfo.CheckIsExpired(GlobalData.user_email);
            if (GlobalData.isExpired)
            {
                MessageBox.Show(Message.MSG_APP_IS_EXPIRED, Message.MSG_IMPORT_QUESTION, MessageBoxButtons.OK);
                form.DisableAllControl();
            }
            else
            {
                form.InitializeControlData();
            }
        }
    }
}
