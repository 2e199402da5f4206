/*
 * A WinForms Button subclass that adds one string property, HideParam, which is stored and
 * returned unchanged.
 */
using System.Windows.Forms;

namespace AmaCheck.Common
{
    class ButtonEx : Button
    {
        private string m_hideParam;

        public string HideParam
        {
            get
            {
                return m_hideParam;
            }
            set
            {
                m_hideParam = value;
            }
        }
    }
}
