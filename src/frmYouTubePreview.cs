using System.Windows.Forms;
namespace MelvoVex.LaMP
{
    // SHELL: to be written (issue 5)
    public class frmYouTubePreview : Form
    {
        public frmYouTubePreview(string id_video, string msgNoconnect) { }
    }
}
