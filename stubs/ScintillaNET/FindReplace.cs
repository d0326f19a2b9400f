// Stand-in for ScintillaNET_FindReplaceDialog: find, replace and go-to-line over the text of a
// Scintilla stand-in, asked for through a small input box. Only the members that the callers use.
using System;
using System.Windows.Forms;
using ScintillaNET;

namespace ScintillaNET_FindReplaceDialog
{
    public class FindReplace
    {
        private readonly Scintilla _editor;

        public FindReplace(Scintilla editor)
        {
            _editor = editor;
            Window = new FindReplaceWindow(editor);
        }

        public event KeyEventHandler KeyPressed;

        public FindReplaceWindow Window { get; private set; }

        public void ShowFind()
        {
            string text = InputBox.Ask("Find", Window.SearchText);
            if (text == null) return;
            Window.SearchText = text;
            Window.FindNext();
        }

        public void ShowIncrementalSearch() { ShowFind(); }

        public void ShowReplace()
        {
            string find = InputBox.Ask("Find", Window.SearchText);
            if (string.IsNullOrEmpty(find)) return;
            string replace = InputBox.Ask("Replace with", "");
            if (replace == null) return;
            Window.SearchText = find;
            _editor.Text = _editor.Text.Replace(find, replace);
        }

        public void ClearAllHighlights() { _editor.SelectionLength = 0; }
    }

    public class FindReplaceWindow
    {
        private readonly Scintilla _editor;

        internal FindReplaceWindow(Scintilla editor) { _editor = editor; }

        public string SearchText { get; set; } = "";

        public void FindNext()
        {
            if (string.IsNullOrEmpty(SearchText)) return;
            int from = _editor.SelectionStart + _editor.SelectionLength;
            int i = _editor.Text.IndexOf(SearchText, Math.Min(from, _editor.TextLength), StringComparison.CurrentCultureIgnoreCase);
            if (i < 0) i = _editor.Text.IndexOf(SearchText, StringComparison.CurrentCultureIgnoreCase);
            if (i >= 0) _editor.Select(i, SearchText.Length);
        }

        public void FindPrevious()
        {
            if (string.IsNullOrEmpty(SearchText) || _editor.TextLength == 0) return;
            int from = _editor.SelectionStart - 1;
            int i = from < 0 ? -1 : _editor.Text.LastIndexOf(SearchText, from, StringComparison.CurrentCultureIgnoreCase);
            if (i < 0) i = _editor.Text.LastIndexOf(SearchText, StringComparison.CurrentCultureIgnoreCase);
            if (i >= 0) _editor.Select(i, SearchText.Length);
        }
    }

    public class GoTo
    {
        private readonly Scintilla _editor;

        public GoTo(Scintilla editor) { _editor = editor; }

        public void ShowGoToDialog()
        {
            int line;
            string text = InputBox.Ask("Go to line", "");
            if (!int.TryParse(text, out line) || line < 1 || line > _editor.Lines.Length) return;
            _editor.Select(_editor.GetFirstCharIndexFromLine(line - 1), 0);
            _editor.ScrollToCaret();
        }
    }

    internal static class InputBox
    {
        /// <summary>Asks for a line of text; null when cancelled.</summary>
        public static string Ask(string caption, string value)
        {
            using (Form f = new Form { Text = caption, Width = 320, Height = 110, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                TextBox tb = new TextBox { Left = 8, Top = 8, Width = 290, Text = value };
                Button ok = new Button { Text = "OK", Left = 142, Top = 38, DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", Left = 222, Top = 38, DialogResult = DialogResult.Cancel };
                f.Controls.AddRange(new Control[] { tb, ok, cancel });
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                return f.ShowDialog() == DialogResult.OK ? tb.Text : null;
            }
        }
    }
}
