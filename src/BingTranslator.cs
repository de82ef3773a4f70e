/*
 * Translates text through a SOAP translation client and turns the returned markup back into plain
 * multi-line text. The instance Translate call remembers its input, languages, output and error in
 * fields, so a later parameterless Translate() repeats it. Line breaks are sent as <br> and
 * restored by CleanText. Failures are reported through the error field instead of being thrown. A
 * separate obsolete static helper requests several translations and joins them line by line.
 */
using System;
using MelvoVex.LaMP.com.microsofttranslator.api;

namespace MelvoVex.LaMP
{
    public class BingTranslator
    {
        /// <summary>
        /// Application ID passed as the first argument of every service call made by this instance.
        /// </summary>
        string myBingApiId = "YOUR_BING_APP_ID";
        /// <summary>
        /// One client is created per translator instance and reused for all its calls.
        /// </summary>
        SoapService client = new SoapService();

        /// <summary>
        /// Public result fields, reset to empty at the start of every Translate(text, from, to)
        /// call.
        /// </summary>
        public string error = "";
        public string outputText = "";
        public string inputText = "";

        private string from = "";
        private string to = "";

        public BingTranslator() { }

        public BingTranslator(string text, string from, string to) 
        {
            this.inputText = text;
            this.from = from;
            this.to = to;
        }

        /// <summary>
        /// Reuses the text and languages from the constructor or from the previous call.
        /// </summary>
        internal string Translate()
        {
            return Translate(inputText, from, to);
        }

        /// <summary>
        /// Stores the arguments, clears the output and error, sends the text with line breaks
        /// encoded, and returns the cleaned output. On failure it returns an empty string.
        /// </summary>
        internal string Translate(string text, string from, string to)
        {
            this.inputText = text;
            this.from = from;
            this.to = to;
            this.outputText = "";
            this.error = "";

            // Empty text returns "" without a service call. Null text throws
            // NullReferenceException here, outside the try block, so the caller receives it.
            if (text.Length == 0) return outputText;
    
            try
            {
                // Line breaks are encoded as <br> so they survive the text/plain request;
                // CleanText turns them back into newlines.
                string s = text.Replace(System.Environment.NewLine, "<br>");

                outputText = client.Translate(myBingApiId, s, from, to, "text/plain", "general");
                outputText = CleanText(outputText);
            }
                catch (System.Exception ex)
            {
                // outputText stays "" after a failure, so callers must check error to tell a
                // failure apart from an empty translation.
                error = ex.Message;
                System.Diagnostics.Trace.TraceError("Translate():  from={0}, to={1}, text={2}", from, to, text);
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }

            return outputText;
        }

        /// <summary>
        /// Strips paragraph tags, restores newlines from bare LF and every listed &lt;br&gt;
        /// spelling, and trims spaces around line breaks. For example, "ab&lt;p&gt;Hi&lt;/p&gt;"
        /// becomes "Hi".
        /// </summary>
        private string CleanText(string s)
        {
            string ss = s.Replace("</p>", string.Empty).Trim();
            int i1 = ss.IndexOf("<p>");
            
            // Text before a <p> found within the first four characters is dropped; with "ab<p>Hi",
            // i1 is 2 and "ab" is removed. A later <p> only has the tag removed.
            if (i1 >= 0 && i1 < 4) ss = ss.Remove(0, ss.IndexOf("<p>"));
            ss = ss.Replace("<p>", string.Empty).Trim();
            // A result with bare LF line endings is converted to the platform newline; mixed text
            // that already contains CR is left alone.
            if (ss.Contains("\n") && !ss.Contains("\r")) ss = ss.Replace("\n", System.Environment.NewLine);
            ss = ss.Replace(" ...", "...");
            ss = ss.Replace("<br>", System.Environment.NewLine);
            ss = ss.Replace("<br/>", System.Environment.NewLine);
            ss = ss.Replace("<br/ >", System.Environment.NewLine);
            ss = ss.Replace("<br />", System.Environment.NewLine);
            ss = ss.Replace("<br / >", System.Environment.NewLine);
            ss = ss.Replace("< br/>", System.Environment.NewLine);
            ss = ss.Replace("< br/ >", System.Environment.NewLine);
            ss = ss.Replace("< br />", System.Environment.NewLine);
            ss = ss.Replace("< br / >", System.Environment.NewLine);

            // Each replacement is a single pass removing one space per side, so two spaces beside
            // a break leave one.
            ss = ss.Replace(System.Environment.NewLine + " ", System.Environment.NewLine);
            ss = ss.Replace(" " + System.Environment.NewLine, System.Environment.NewLine);

            return ss;
        }

        /// <summary>
        /// Builds the result as one translation per line, each ending in a newline. When the
        /// service returns none, the result is "{no value}" instead.
        /// </summary>
        [Obsolete]
        public static string TranslateText(string languageFrom, string languageTo, string input)
        {
            string appId = "YOUR_BING_APP_ID";

            SoapService client = new SoapService();

            TranslateOptions Options = new TranslateOptions();

            string result = "";

            try
            {
                GetTranslationsResponse response =
                    client.GetTranslations(appId, input.Trim(), languageFrom, languageTo, 10, true, Options);

                if (response.Translations.Length == 0)
                {
                    result = "{no value}";
                }
                for (int i = 0; i < response.Translations.Length; i++)
                {
                    result = result + response.Translations[i].TranslatedText + System.Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                // Errors show a dialog, and the method then returns whatever was built so far,
                // often an empty string.
                DialogBox.ShowError("error: " + ex.ToString());
            }
            return result;
        }
    }
}
