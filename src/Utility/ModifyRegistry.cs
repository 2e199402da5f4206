/*
 * Wraps reads, writes and deletions of named values under a configurable registry subkey, which
 * defaults to a path beneath HKEY_CURRENT_USER. Read, Write and DeleteKey always open their key
 * from Registry.CurrentUser, either through the SubKey field or through a path passed in.
 * DeleteSubKeyTree, SubKeyCount and ValueCount start from BaseRegistryKey instead. Every method
 * turns an exception into a return value (null, false or 0) rather than throwing, and ShowError
 * decides whether the exception is also shown in a message box. Write creates a missing key on
 * demand, so callers need not create it first.
 */
using System;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Threading;

namespace AmaCheck.Utility
{
    public class ModifyRegistry
    {
        /// <summary>
        /// When false, failures stay silent and can be seen only through the return values.
        /// </summary>
        bool showError = false;
        /// <summary>
        /// Relative path used by every overload that takes no subkey argument.
        /// </summary>
        string subKey = "Software\\Microsoft\\FBAManager\\";
        /// <summary>
        /// Root used only by DeleteSubKeyTree, SubKeyCount and ValueCount.
        /// </summary>
        RegistryKey baseRegistryKey = Registry.CurrentUser;

        public bool ShowError
        {
            get { return showError; }
            set { showError = value; }
        }
        public string SubKey
        {
            get { return subKey; }
            set
            {
                subKey = value;
            }
        }

        public RegistryKey BaseRegistryKey
        {
            get { return baseRegistryKey; }
            set
            {
                baseRegistryKey = value;
            }
        }

        /// <summary>
        /// Returns null when the subkey does not exist or reading fails. It returns an empty string
        /// when the key exists but KeyName is absent, because Convert.ToString turns the null from
        /// GetValue into string.Empty. Non-string values come back as text; for example, a DWORD 2
        /// reads as "2".
        /// </summary>
        public string Read(string KeyName)
        {
            string rValue = null;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(subKey);
            if (rk == null) { rValue = null; }
            else
            {
                try
                {
                rValue = Convert.ToString(rk.GetValue(KeyName));
                }
                catch (Exception e)
                {
                    ShowErrorMessage(e, "Reading registry " + KeyName);
                rValue = null;
                }
            }

            // Close runs after the try/catch, so the key is released on both the success path and
            // the error path.
            if (rk != null) rk.Close();
            return rValue;
        }

        /// <summary>
        /// Same rules as Read(KeyName), but opens subkey1 beneath HKEY_CURRENT_USER instead of the
        /// SubKey field.
        /// </summary>
        public string Read(string subkey1, string KeyName)
        {
            string rValue = null;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(subkey1);
            if (rk == null) { rValue = null; }
            else
            {
                try
                {
                    rValue = Convert.ToString(rk.GetValue(KeyName));
                }
                catch (Exception e)
                {
                    ShowErrorMessage(e, "Reading registry " + KeyName);
                    rValue = null;
                }
            }

            if (rk != null) rk.Close();
            return rValue;
        }

        /// <summary>
        /// Stores Value under KeyName in the SubKey path and returns true, or returns false on any
        /// exception. SetValue picks the registry value type from the runtime type of Value.
        /// </summary>
        public bool Write(string KeyName, object Value)
        {
            bool rValue = true;
            string UserAccount = Environment.UserDomainName + "\\" + Environment.UserName;
            RegistryKey rk = null;
            try
            {
                // Opened writable, because SetValue throws on a read-only handle.
                rk = Registry.CurrentUser.OpenSubKey(subKey, true);
                if (rk == null) {
                    RegistrySecurity rSecurity = new RegistrySecurity();
                    rSecurity.AddAccessRule(new RegistryAccessRule(UserAccount,
                         RegistryRights.FullControl,
                         InheritanceFlags.None,
                         PropagationFlags.None, AccessControlType.Allow));

                    rk = Registry.CurrentUser.CreateSubKey(subKey, RegistryKeyPermissionCheck.Default, rSecurity);
                    rk.SetAccessControl(rSecurity);
                }
                rk.SetValue(KeyName, Value);
                rValue = true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Writing registry " + KeyName);
                rValue = false;
            }

            if (rk != null) rk.Close();
            return rValue;
        }

        /// <summary>
        /// Same as Write(KeyName, Value), but targets p_subkey under HKEY_CURRENT_USER, which may
        /// lie outside the SubKey path.
        /// </summary>
        public bool Write(string p_subkey, string KeyName, object Value)
        {
            bool rValue = true;
            string UserAccount = Environment.UserDomainName + "\\" + Environment.UserName;
            RegistryKey rk = null;

            try
            {
                rk = Registry.CurrentUser.OpenSubKey(p_subkey, true);
                if (rk == null) { 
                    RegistrySecurity rSecurity = new RegistrySecurity();
                    rSecurity.AddAccessRule(new RegistryAccessRule(UserAccount,
                         RegistryRights.FullControl,
                         InheritanceFlags.None,
                         PropagationFlags.None, AccessControlType.Allow));

                    rk = Registry.CurrentUser.CreateSubKey(p_subkey, RegistryKeyPermissionCheck.Default, rSecurity);
                    rk.SetAccessControl(rSecurity);
                }
                rk.SetValue(KeyName, Value);
                rValue = true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Writing registry " + KeyName);
                rValue = false;
            }

            if (rk != null) rk.Close();
            return rValue;
        }

        /// <summary>
        /// Removes a single value named KeyName from the SubKey path, not a key. A missing subkey
        /// counts as success and returns true. A missing value makes DeleteValue throw, which is
        /// reported and returns false.
        /// </summary>
        public bool DeleteKey(string KeyName)
        {
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(subKey, true))
                {
                    if (rk == null) return true;
                    rk.DeleteValue(KeyName);
                }
                return true;
            }
            catch (Exception e) { 
                ShowErrorMessage(e, "Deleting SubKey " + subKey); return false; 
            }
        }

        /// <summary>
        /// Removes the value KeyName from l_subkey under HKEY_CURRENT_USER, with the same
        /// missing-key and missing-value rules as the single-argument overload.
        /// </summary>
        public bool DeleteKey(string l_subkey, string KeyName)
        {
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(l_subkey, true))
                {
                    if (rk == null) return true;
                    rk.DeleteValue(KeyName);
                }
                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Deleting SubKey " + subKey); 
                return false;
            }
        }


        /// <summary>
        /// Deletes the SubKey path and everything beneath it, starting from BaseRegistryKey. The
        /// key is first opened read-only just to test that it exists and is closed before the
        /// deletion. An absent key returns true.
        /// </summary>
        public bool DeleteSubKeyTree()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                RegistryKey sk1 = rk.OpenSubKey(subKey);
                if (sk1 != null) { sk1.Close(); rk.DeleteSubKeyTree(subKey); }
                return true;
            }
            catch (Exception e){ 
                ShowErrorMessage(e, "Deleting SubKey " + subKey); 
                return false; 
            }
        }

        /// <summary>
        /// Counts the child keys directly under SubKey. It returns 0 both when the key is absent
        /// and when reading fails, so callers cannot tell these cases apart.
        /// </summary>
        public int SubKeyCount()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                using (RegistryKey sk1 = rk.OpenSubKey(subKey))
                {
                    if (sk1 != null) return sk1.SubKeyCount;
                    else return 0;
                }
            }
            catch (Exception e) { 
                ShowErrorMessage(e, "Retriving subkeys of " + subKey); return 0; 
            }
        }

        /// <summary>
        /// Counts the values stored directly in SubKey, returning 0 when the key is absent or on
        /// error.
        /// </summary>
        public int ValueCount()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                using (RegistryKey sk1 = rk.OpenSubKey(subKey))
                {
                    if (sk1 != null) return sk1.ValueCount;
                    else return 0;
                }
            }
            catch (Exception e) { ShowErrorMessage(e, "Retriving keys of " + subKey); return 0; }
        }

        /// <summary>
        /// Shared error handler for every method above; it does nothing unless ShowError is true.
        /// </summary>
        private void ShowErrorMessage(Exception e, string Title)
        {
            if (showError)
                MessageBox.Show(e.Message,
                    Title
                    , MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
        }
    }
}
