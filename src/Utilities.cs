using System;
using System.Diagnostics;
using System.Globalization;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// How a language is named: its English name ("English") or its upper-case code ("EN").
    /// </summary>
    public enum LangView { English, Short };

    public static class Utilities
    {
        /// <summary>
        /// Short duration text: 125 s gives "2:05", 3725 s gives "1:02:05".
        /// </summary>
        public static string TimeSpanString(TimeSpan ts)
        {
            if (ts.Hours > 0 || ts.Days > 0)
                return ((int)ts.TotalHours).ToString() + ":" + ts.ToString(@"mm\:ss");
            return ts.Minutes.ToString() + ":" + ts.ToString("ss");
        }

        /// <summary>
        /// "" for an empty or unknown code.
        /// </summary>
        public static string GetLanguageNameByLangCode(string lang_code, LangView langView)
        {
            if (string.IsNullOrEmpty(lang_code) || lang_code.Trim().Length == 0)
                return "";
            CultureInfo ci;
            try
            {
                ci = new CultureInfo(lang_code.Trim());
            }
            catch (Exception)
            {
                return "";
            }
            if (langView == LangView.Short)
                return lang_code.Trim().ToUpperInvariant();
            return ci.EnglishName;
        }

        /// <summary>
        /// Opens the address in the default browser; a failure is traced, not thrown.
        /// </summary>
        public static void RunInetBrowser(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                Trace.TraceError("RunInetBrowser(" + url + "): " + ex.ToString());
            }
        }
    }
}
