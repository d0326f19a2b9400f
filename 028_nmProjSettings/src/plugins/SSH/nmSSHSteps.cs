using System;
using System.Drawing;
using System.Windows.Forms;

using nmShared;
using nmProjInfo;

namespace nmProjSettings.plugins.SSH
{
    /// <summary>Asks for the name and description of a new step of an SSH scenario (a script or a file transfer).</summary>
    public class nmInputName : Form
    {
        private readonly Label _lblType = new Label();
        private readonly TextBox _name = new TextBox();
        private readonly TextBox _desc = new TextBox();

        public nmInputName()
        {
            Size = new Size(380, 190);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            _lblType.SetBounds(8, 8, 350, 18);
            _name.SetBounds(8, 30, 350, 22);
            _desc.SetBounds(8, 60, 350, 44);
            _desc.Multiline = true;
            Button pbOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            pbOk.SetBounds(196, 114, 78, 24);
            pbCancel.SetBounds(280, 114, 78, 24);
            pbOk.Enabled = false;
            _name.TextChanged += (s, e) => pbOk.Enabled = _name.Text.Trim().Length > 0;
            Controls.AddRange(new Control[] { _lblType, _name, _desc, pbOk, pbCancel });
            AcceptButton = pbOk;
            CancelButton = pbCancel;
        }

        /// <summary>What is named (a script, a stage): the caption of the dialog.</summary>
        public string UseTypeName
        {
            get { return _lblType.Text; }
            set { _lblType.Text = Text = value; }
        }

        public string StepName { get { return _name.Text.Trim(); } set { _name.Text = value; } }

        public string StepDesc { get { return _desc.Text; } set { _desc.Text = value; } }
    }

    /// <summary>
    /// The text of one script step of an SSH scenario. The text is written back to the step by
    /// Save; the scenario's variables (${name}) are shown in color.
    /// </summary>
    public class nmSSHScriptEditor : UserControl
    {
        private readonly RichTextBox _text = new RichTextBox();
        private sshScript _script;
        private bool _saved = true;

        public nmSSHScriptEditor()
        {
            _text.Dock = DockStyle.Fill;
            _text.AcceptsTab = true;
            _text.Font = new Font(FontFamily.GenericMonospace, 9f);
            _text.TextChanged += (s, e) => _saved = false;
            Controls.Add(_text);
        }

        public sshScriptPippeline Engine { get; set; }

        public sshScript Script
        {
            get { return _script; }
            set { _script = value; _text.Text = value == null ? "" : value.UserScript; _saved = true; }
        }

        public void Save()
        {
            if (_script != null) _script.UserScript = _text.Text;
            _saved = true;
        }

        public bool IsScriptSaved()
        {
            return _saved;
        }

        /// <summary>Inserts ${name} at the caret.</summary>
        public void AddVariable(string name)
        {
            _text.SelectedText = "${" + name + "}";
            RecolorVars();
        }

        public void RecolorVars()
        {
            bool saved = _saved;
            int start = _text.SelectionStart, length = _text.SelectionLength;
            _text.SelectAll();
            _text.SelectionColor = _text.ForeColor;
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(_text.Text, @"\$\{\w+\}"))
            {
                _text.Select(m.Index, m.Length);
                _text.SelectionColor = Color.Blue;
            }
            _text.Select(start, length);
            _saved = saved;
        }
    }

    /// <summary>A file transfer step of an SSH scenario: the remote path (variables allowed).</summary>
    public class nmSSHFile : UserControl
    {
        private readonly Label _lblPath = new Label();
        private readonly TextBox _path = new TextBox();
        private sftpFileClient _file;

        public nmSSHFile()
        {
            _lblPath.Dock = DockStyle.Top;
            _path.Dock = DockStyle.Top;
            _path.TextChanged += (s, e) => { if (_file != null) _file.UserRemotePath = _path.Text; };
            Controls.Add(_path);
            Controls.Add(_lblPath);
        }

        public sftpFileClient File
        {
            get { return _file; }
            set { _file = value; _path.Text = value == null ? "" : value.UserRemotePath; _lblPath.Text = value == null ? "" : value.StepDesc; }
        }

        /// <summary>Inserts ${name} at the caret of the remote path.</summary>
        public void AddVariable(string name)
        {
            _path.SelectedText = "${" + name + "}";
        }
    }

    /// <summary>Edits the SSH scenario of a model (nmSSHCommandsEditor) in a dialog; OK keeps the changes.</summary>
    public class dlgCommandsEditorHost : Form
    {
        private readonly nmSSHCommandsEditor _editor = new nmSSHCommandsEditor();

        public dlgCommandsEditorHost()
        {
            Size = new Size(900, 640);
            StartPosition = FormStartPosition.CenterParent;
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            Button pbOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Top };
            Button pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Top };
            pbOk.SetBounds(bottom.Width - 170, 6, 78, 24);
            pbCancel.SetBounds(bottom.Width - 86, 6, 78, 24);
            bottom.Controls.AddRange(new Control[] { pbOk, pbCancel });
            _editor.Dock = DockStyle.Fill;
            Controls.Add(_editor);
            Controls.Add(bottom);
            AcceptButton = pbOk;
            CancelButton = pbCancel;
            FormClosing += (s, e) => { if (DialogResult.OK == DialogResult) _editor.SaveAll(); };
        }

        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _editor.ProjInfoUpdate(ref nmpiProj);
        }

        public void FillUI(nmModelInfo mi)
        {
            _editor.FillUI(mi);
        }

        public void DoSerialize()
        {
            _editor.DoSerialize();
        }
    }
}
