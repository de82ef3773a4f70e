using System.Collections.Generic;
using System.Windows.Forms;
namespace MelvoVex.LaMP
{
    // SHELL: to be written (issue 5)
    public class frmYouTubeDownloadList : Form
    {
        public Dictionary<string, YTVideo> lst_ytv = new Dictionary<string, YTVideo>();
        public frmYouTubeDownloadList(YTRecordAction action, List<string> categories, YTVideo ytv) { }
    }
}
