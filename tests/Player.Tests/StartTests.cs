/*
 * Tests the install record and its file, install_info.xml. InitInstallInfoFile creates the file as
 * an "install" when it is missing and reads it back as an "update" on later calls. When the stored
 * language differs from the app's, it keeps the install id, rewrites the language and moves
 * dt_upgrade. A second test checks the clone and the XML string.
 */
using System;
using System.IO;
using Xunit;

namespace MelvoVex.LaMP.Tests
{
    public class StartTests
    {
        [Fact]
        public void InstallRecordIsCreatedThenUpdatedWhenTheLanguageChanges()
        {
            Assert.True(Directory.Exists(Globals.appData.YTVideoListFolderPath));
            Assert.True(Directory.Exists(Globals.appData.YTSubtitleFolderPath));
            string path = Path.Combine(Globals.appData.ApplicationFolderPath, "install_info.xml");
            // Deleting the file makes the next init take the create path.
            File.Delete(path);

            InstallInfoFile created = InstallInfoFile.InitInstallInfoFile();
            Assert.Equal("install", created.upd_type);
            Assert.True(File.Exists(path));
            Assert.Equal(TaskInfo.ti.appLang, created.lang);
            Assert.Equal(Globals.assFileVersion_full, created.ver);

            InstallInfoFile same = InstallInfoFile.InitInstallInfoFile();
            Assert.Equal("update", same.upd_type);
            Assert.Equal(created.id_install, same.id_install);
            // A plain reread with the same language leaves dt_upgrade unchanged.
            Assert.Equal(created.dt_upgrade, same.dt_upgrade);

            // Saving a language other than the app's sets up the language-change path on the next
            // init.
            same.lang = "xx";
            same.Save();
            InstallInfoFile updated = InstallInfoFile.InitInstallInfoFile();
            Assert.Equal(created.id_install, updated.id_install);
            Assert.Equal(TaskInfo.ti.appLang, updated.lang);
            Assert.True(updated.dt_upgrade > created.dt_upgrade);
            // The corrected language is written back to the file, not only held in memory.
            Assert.Contains("<lang>" + TaskInfo.ti.appLang + "</lang>", File.ReadAllText(path));
        }

        [Fact]
        public void CloneAndXmlStringKeepTheRecord()
        {
            InstallInfoFile ii = InstallInfoFile.InitInstallInfoFile();
            InstallInfoFile clone = ii.FullClone();
            Assert.NotSame(ii, clone);
            Assert.Equal(ii.id_install, clone.id_install);
            Assert.Equal(ii.upd_type, clone.upd_type);
            string xml = ii.SerializeToXmlString();
            Assert.Contains("<id_install>" + ii.id_install + "</id_install>", xml);
        }
    }
}
