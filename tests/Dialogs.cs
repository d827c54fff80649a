using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Sytator.Tests {
    /// <summary>
    /// Answers the modal dialogs a test meets (the evaluation notice, message boxes) the way a user
    /// does, by closing them, and remembers each one's title and text.
    /// Usage: using (var d = new Dialogs()) { ...code that may show dialogs...; } then d.Seen.
    /// </summary>
    public sealed class Dialogs : IDisposable {
        readonly Timer m_timer = new Timer { Interval = 100 };
        public readonly List<string> Seen = new List<string>();

        public Dialogs() {
            m_timer.Tick += (s, e) => CloseModal();
            m_timer.Start();
        }

        void CloseModal() {
            var forms = new List<Form>();
            foreach (Form f in Application.OpenForms) forms.Add(f);
            foreach (Form f in forms) {
                if (!f.Modal || !f.Visible) continue;
                Seen.Add(f.Text + "|" + TextOf(f));
                f.DialogResult = DialogResult.OK;
                f.Close();
            }
        }

        /// <summary>The text of a message box (Mono keeps it in a private field) or of the labels of a form.</summary>
        public static string TextOf(Form f) {
            FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi != null) return (string)fi.GetValue(f);
            string s = "";
            foreach (Control c in f.Controls) if (c is Label) s += c.Text + "\n";
            return s;
        }

        /// <summary>Runs a job with its dialogs answered and returns what it printed.</summary>
        public static string Run(Action job) {
            using (var d = new Dialogs()) return d.Printed(job);
        }

        /// <summary>Runs a job and returns what it printed to the console.</summary>
        public string Printed(Action job) {
            TextWriter old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { job(); } finally { Console.SetOut(old); }
            return sw.ToString().Replace("\r", "");
        }

        public void Dispose() {
            m_timer.Stop();
            m_timer.Dispose();
        }
    }
}
