using System.Windows.Forms;
namespace MelvoVex.LaMP
{
    // SHELL: to be written (issue 4)
    public class FrmMain : Form
    {
        public bool isFullScreen = false;
        public class CboLanguage
        {
            public string name;
            public string localeName;
            public CboLanguage(string name, string localeName) { this.name = name; this.localeName = localeName; }
            public override string ToString() { return name; }
        }
    }
}
