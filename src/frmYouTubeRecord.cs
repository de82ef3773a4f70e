using System.Collections.Generic;
using System.Windows.Forms;
namespace MelvoVex.LaMP
{
    // SHELL: to be written (issue 5)
    public class frmYouTubeRecord : Form
    {
        public YTVideo ytv;
        public frmYouTubeRecord(YTRecordAction action, List<string> categories, YTVideo ytv) { this.ytv = ytv; }
    }
}
