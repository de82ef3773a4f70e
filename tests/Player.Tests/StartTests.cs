using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MelvoVex.LaMP.Tests
{
    public class StartTests
    {
        [Fact]
        public void GlobalsFoldersExist()
        {
            Assert.True(Directory.Exists(Globals.appData.YTVideoListFolderPath));
        }

        [Fact]
        public void DialogsAreAnswered()
        {
            DialogResult r = DialogResult.None;
            var msgs = TestUi.WithDialogs(() => { r = DialogBox.ShowYesNo("question?"); DialogBox.ShowInfo("info"); });
            Assert.Equal(new[] { "question?", "info" }, msgs);
            Assert.Equal(DialogResult.Yes, r);
        }
    }
}
