using System.Windows.Forms;
namespace MelvoVex.LaMP
{
    // SHELL: to be written (issue 5)
    public class frmInputBox : Form
    {
        public string value = "";
        public frmInputBox(string prompt, string title, string defaultValue) { value = defaultValue; }
    }
}
