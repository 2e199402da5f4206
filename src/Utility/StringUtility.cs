/*
 * Extracts a substring from page text after flattening it. Line breaks and tabs are removed, a few
 * entities and fixed style rules are rewritten, and the text is trimmed before the markers are
 * searched.
 */
using System;
using System.Web;

namespace AmaCheck.Utility
{
    public class StringUtility
    {
        /// <summary>
        /// Returns the text after the first marker up to and including the second marker, or up to
        /// the end if the second is absent, and empty if the first is absent. Example: "a[x]b" with
        /// "[" and "]" gives nIdx01=1 and nIdx02=3, so the length is 3-1-1+1=2 and the result is
        /// "x]".
        /// </summary>
        public static string getExtractString_ContainSecondStr(string ori, string first, string second)
        {
            string res = string.Empty;
            ori = ori.Replace("\n", string.Empty).Replace("\t", string.Empty).Replace("\r", string.Empty).Replace("&nbsp;", " ");
            ori = ori.Replace("&gt;", ">");
            ori = ori.Replace(".zg_hrsr { margin: 0; padding: 0; list-style-type: none; }", "");
            ori = ori.Replace(".zg_hrsr_item { margin: 0 0 0 20px; }", "");
            ori = ori.Replace(".zg_hrsr_rank { display: inline-block; width: 50px; text-align: right; }", "");
            // A single pass over non-overlapping runs of five spaces, so ten spaces become two and
            // six spaces become two.
            ori = ori.Replace("     ", " ");
            ori = ori.Trim();
            int nIdx01 = ori.IndexOf(first);
            if (nIdx01 < 0) { return string.Empty; }
            int nIdx02 = ori.IndexOf(second, nIdx01 + first.Length);
            if (nIdx02 < 0)
            {
                nIdx02 = ori.Length;
                res = ori.Substring(nIdx01 + first.Length, nIdx02 - nIdx01 - first.Length);
            }else{
            res = ori.Substring(nIdx01 + first.Length, nIdx02 - nIdx01 - first.Length + second.Length);
            }
            return res;
        }

    }
}
