using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using MelvoVex.LaMP.Properties;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Requests to the program's site. Each gives the reply text; a reply starting with "-" is
    /// the site's error, which the callers handle.
    /// </summary>
    public static class UpdaterRequest
    {
        /// <summary>
        /// Posts this install's record with a command, e.g. "get_ytv_langs", which answers
        /// "id;lang#id;lang#..." for the clips published since dt_ytv_update.
        /// </summary>
        public static string SendUpdateInfo2LampSite(string command)
        {
            HttpWebRequest myReq = CreateRequest(Resources.urlLamp + Resources.urlendUpdateInfo, "POST");
            myReq.Headers.Add("command", command);
            return GetResponse(myReq, Globals.ii.SerializeToXmlString());
        }

        /// <summary>
        /// The XML of one published clip.
        /// </summary>
        public static string RequestYtv(string id_video)
        {
            HttpWebRequest myReq = CreateRequest(Resources.urlLamp + Resources.urlendYTRequest + "?id_video=" + Uri.EscapeDataString(id_video), "GET");
            return GetResponse(myReq, null);
        }

        /// <summary>
        /// The XML of several clips joined with "[#ytv delimiter#]"; the ids are posted as
        /// "id;id;...".
        /// </summary>
        public static string RequestYtvBulk_Post(List<string> id_videos)
        {
            HttpWebRequest myReq = CreateRequest(Resources.urlLamp + Resources.urlendYTRequestBulk, "POST");
            return GetResponse(myReq, string.Join(";", id_videos.ToArray()));
        }

        private static HttpWebRequest CreateRequest(string url, string method)
        {
            HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(url);
            myReq.Method = method;
            myReq.Timeout = 15 * 1000; //15 сек.
            myReq.Headers.Add("Pragma", "no-cache");
            InstallInfoFile ii = Globals.ii;
            myReq.Headers.Add("id_install", ii.id_install);
            myReq.Headers.Add("ver", Globals.assFileVersion_full);
            myReq.Headers.Add("lic", ii.lic);
            myReq.Headers.Add("prog_lang", ii.lang);
            return myReq;
        }

        private static string GetResponse(HttpWebRequest myReq, string body)
        {
            if (body != null)
            {
                myReq.ContentType = "text/xml";
                byte[] data = Encoding.UTF8.GetBytes(body);
                myReq.ContentLength = data.Length;
                using (Stream reqstr = myReq.GetRequestStream())
                {
                    reqstr.Write(data, 0, data.Length);
                }
            }
            using (WebResponse response = myReq.GetResponse())
            using (StreamReader stream = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return stream.ReadToEnd().Trim();
            }
        }
    }
}
