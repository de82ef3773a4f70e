/*
 * Holds program-wide state that is set up the first time the static class is touched: the
 * executable's folder, the per-user data folders, the extensions of the side files and the file
 * version read from the assembly. Creating the AppData instance here creates its folders on disk.
 * The ii field is not set in this file, but UpdaterRequest reads it for every request, so it must
 * be assigned before the first request.
 */
using System;
using System.IO;
using System.Reflection;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Program-wide paths, file extensions and this run's install record.
    /// </summary>
    public static class Globals
    {
        public static string exeDir = Path.GetDirectoryName(typeof(Globals).Assembly.Location);
        public static AppData appData = new AppData();

        public const string extFOK = ".fok";
        public const string extYTSub = ".ytsub";
        public const string extSrtSubOffset = ".offset.xml";

        /// <summary>
        /// The cast reads the assembly's file version attribute, so the assembly must carry that
        /// attribute.
        /// </summary>
        public static string assFileVersion_full =
            ((AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(typeof(Globals).Assembly, typeof(AssemblyFileVersionAttribute))).Version;

        public static InstallInfoFile ii;
    }

    /// <summary>
    /// The program's folders under the user's application-data folder, created when missing.
    /// </summary>
    public class AppData
    {
        public string ApplicationFolderPath { get; private set; }
        public string YTVideoListFolderPath { get; private set; }
        public string YTSubtitleFolderPath { get; private set; }

        public AppData()
        {
            ApplicationFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Player");
            YTVideoListFolderPath = Path.Combine(ApplicationFolderPath, "YTVideoList");
            YTSubtitleFolderPath = Path.Combine(ApplicationFolderPath, "YTSubtitles");
            // CreateDirectory also creates the missing parent folder, so ApplicationFolderPath
            // exists afterwards; it does nothing for a folder that is already there.
            Directory.CreateDirectory(YTVideoListFolderPath);
            Directory.CreateDirectory(YTSubtitleFolderPath);
        }
    }
}
