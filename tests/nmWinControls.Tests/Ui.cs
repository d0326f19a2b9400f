using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs a form's message loop on the test thread under xvfb, and finds the MUI library in
    /// bin/MUI/English as the programs do.
    /// </summary>
    public static class Ui
    {
        static Ui()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string path = Path.Combine(Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
        }

        public static void Init() { }

        /// <summary>
        /// Shows main; once it is up, calls onShown (which may open modal boxes) and closes main.
        /// </summary>
        public static void Show(Form main, Action onShown)
        {
            main.Shown += (s, e) =>
            {
                try { onShown(); }
                finally { main.Close(); }
            };
            Application.Run(main);
        }

        /// <summary>
        /// Polls for an open form other than owner that passes check, then hands it to act.
        /// </summary>
        public static void OnNextForm(Form owner, Action<Form> act)
        {
            var t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(x => x != owner && x.Visible);
                if (f == null) return;
                t.Stop();
                t.Dispose();
                act(f);
            };
            t.Start();
        }

        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T && match((T)c)) return (T)c;
                T inner = Find(c, match);
                if (inner != null) return inner;
            }
            return null;
        }
    }
}
