using System.Windows.Forms;
namespace MelvoVex.LaMP
{
    // SHELL: to be written (issue 5)
    public class frmUpdateYtv : Form
    {
        public int selectedCount = 0;
        public bool сlosePeriod = false;
        public frmUpdateYtv() { }
    }
}
