using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelvoVex.LaMP.Tests
{
    /// <summary>
    /// Runs UI code that opens modal dialogs: each dialog that opens meanwhile is handed to
    /// onDialog, which answers it (sets fields, clicks, or sets its DialogResult to close it).
    /// A message box is answered with DialogResult.Yes unless onDialog closes it itself.
    /// Returns the texts of the message boxes seen.
    /// </summary>
    static class TestUi
    {
        public static List<string> WithDialogs(Action action, Action<Form> onDialog = null)
        {
            var seen = new HashSet<Form>();
            var messages = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new List<Form>(EnumerateForms()))
                {
                    if (!f.Modal || !f.Visible || seen.Contains(f)) continue;
                    seen.Add(f);
                    bool isMessageBox = f.GetType().Name == "MessageBoxForm";
                    if (isMessageBox) messages.Add(MessageText(f));
                    if (onDialog != null) onDialog(f);
                    if (isMessageBox && f.Visible) f.DialogResult = DialogResult.Yes;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return messages;
        }

        static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        static string MessageText(Form f)
        {
            var fi = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return fi != null ? (string)fi.GetValue(f) : f.Text;
        }
    }
}
