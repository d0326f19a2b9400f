/*
 * Edits a Python source file in a Scintilla control that has Python highlighting and folding, a
 * find/replace and go-to-line toolset, and loading and saving through file dialogs. The current
 * file's path is kept as the text of lblWorkFolder, and that label's TextChanged handler decides
 * whether saving is enabled. _is_changed is set by every edit and cleared after a load or save.
 * Closing the form and loading another file both pass through dlgEditor_FormClosing, which offers
 * to save while that flag is set. Shortcut keys from both the editor and the find/replace window
 * go to one handler, scintilla1_KeyDown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using nmMUI;
using nmWinControls;
using ScintillaNET_FindReplaceDialog;

namespace nmProjSettings.plugins.PYTHON
{
	public partial class dlgEditor : Form
	{
		/// <summary>
		/// Find, replace, incremental search, next/previous and clearing highlights all go through
		/// this one instance, which is bound to rtbSourceCode in the constructor.
		/// </summary>
		private FindReplace _replaceEngine;
		/// <summary>
		/// True once the editor text has changed since the last load or successful save; read by
		/// dlgEditor_FormClosing and lblWorkFolder_TextChanged.
		/// </summary>
		private bool _is_changed;

		public dlgEditor()
		{
			InitializeComponent();
			// Styling needs rtbSourceCode, so it must come after InitializeComponent has created
			// the control.
			InitSourceEditor();

			_replaceEngine = new FindReplace(rtbSourceCode);
			rtbSourceCode.KeyDown += scintilla1_KeyDown;
			_replaceEngine.KeyPressed += MyFindReplace_KeyPressed;
		}

		private void MyFindReplace_KeyPressed(object sender, KeyEventArgs e)
		{
			scintilla1_KeyDown(sender, e);
		}

		private void tsbUndo_Click(object sender, EventArgs e)
		{
			// The CanUndo guard makes a click with an empty undo history do nothing.
			if (rtbSourceCode.CanUndo) rtbSourceCode.Undo();
		}

		private void tsbRedo_Click(object sender, EventArgs e)
		{
			if (rtbSourceCode.CanRedo) rtbSourceCode.Redo();
		}

		private void tsbFindAndReplace_Click(object sender, EventArgs e)
		{
			_replaceEngine.ShowFind();
		}

		private void tsbFastFind_Click(object sender, EventArgs e)
		{
			_replaceEngine.ShowIncrementalSearch();
		}

		private void tsbGotoLine_Click(object sender, EventArgs e)
		{
			new GoTo(rtbSourceCode).ShowGoToDialog();
		}

		private void tsbClearHighlite_Click(object sender, EventArgs e)
		{
			_replaceEngine.ClearAllHighlights();
		}

		private void toolStripButton2_Click(object sender, EventArgs e)
		{
			// Opens the help file whose path nmMuiSettings returns for the current language, at
			// its table of contents, with no parent control.
			Help.ShowHelp(null, nmMuiSettings.GetPathToCurrentLangPython(), HelpNavigator.TableOfContents);
		}

		#region Редактор исхдного кода

		/// <summary>
		/// Запуск системного диалога для загрузки исходного кода обработки на языке Python
		/// </summary>
		private void tsbLoadSource_Click(object sender, EventArgs e)
		{
			// Runs the closing handler with null arguments so unsaved edits can be saved before
			// another file replaces them; that handler never reads its arguments.
			dlgEditor_FormClosing(null, null);

			using (var f = new OpenFileDialog())
			{
				f.Title = nmMessageBox.WrapCaption(nmMUISupportForm.nmProjSettings_plugins_PYTHON_nmPythonEditor_Python_LoadSrcCodeWrnCaption);
				f.CheckPathExists = true;
				f.CheckFileExists = true;
				f.RestoreDirectory = true;

				// With a known current file the dialog opens in that file's folder with its name
				// preselected; for example, a\b\calc.py gives folder a\b and name calc.py.
				if (lblWorkFolder.Text.Length > 0)
				{
					f.InitialDirectory = Path.GetDirectoryName(lblWorkFolder.Text);
					f.FileName = Path.GetFileName(lblWorkFolder.Text);
				}
				f.Filter = @"Python source files(*.py)|*.py|All files (*.*)|*.*";
				f.FilterIndex = 1;

				// Cancelling leaves the editor text, the path label and _is_changed untouched.
				if (f.ShowDialog(this) != DialogResult.OK) return;
				lblWorkFolder.Text = f.FileName;
			}

			// Setting Text fires rtbSourceCode_TextChanged and sets _is_changed, so the flag has
			// to be reset after this line and not before it.
			rtbSourceCode.Text = File.ReadAllText(lblWorkFolder.Text, Encoding.UTF8);
			// Clears the undo history so Undo cannot bring back the previous file's text.
			rtbSourceCode.EmptyUndoBuffer();
			_is_changed = false;
		}

		/// <summary>
		/// Запуск системного диалога для записи исходного кода обработки на языке Python
		/// </summary>
		private void tsbSaveOnlySource_Click(object sender, EventArgs e)
		{
			// Set up like the load dialog; DefaultExt adds .py when the typed name has no
			// extension.
			var f = new SaveFileDialog();
			f.Title = nmMUISupportForm.nmProjSettings_plugins_PYTHON_nmPythonEditor_Python_SaveSrcCodeWrnCaption;
			f.CheckPathExists = true;
			f.RestoreDirectory = true;
			f.DefaultExt = ".py";

			if (lblWorkFolder.Text.Length > 0)
			{
				f.InitialDirectory = Path.GetDirectoryName(lblWorkFolder.Text);
				f.FileName = Path.GetFileName(lblWorkFolder.Text);
			}
			f.Filter = @"Python source files(*.py)|*.py|All files (*.*)|*.*";
			f.FilterIndex = 1;

			// On cancel _is_changed stays set, so a later close or load asks again.
			if (f.ShowDialog(this) != DialogResult.OK) return;

			// Writes UTF-8, the same encoding tsbLoadSource_Click reads with.
			File.WriteAllText(f.FileName, rtbSourceCode.Text, Encoding.UTF8);
			_is_changed = false;
		}
		/// <summary>
		/// Инициализация компонента редактирования исходных кодов
		/// </summary>
		private void InitSourceEditor()
		{
			// StyleResetDefault, then the Default font, then StyleClearAll copies Consolas 9 to
			// every style; the per-token styles below must follow StyleClearAll or it would
			// overwrite them.
			rtbSourceCode.StyleResetDefault();
			rtbSourceCode.Styles[ScintillaNET.Style.Default].Font = "Consolas";
			rtbSourceCode.Styles[ScintillaNET.Style.Default].Size = 9;
			rtbSourceCode.StyleClearAll();

			rtbSourceCode.Lexer = ScintillaNET.Lexer.Python;
			// This lexer property makes the Python lexer flag lines whose indentation is
			// inconsistent.
			rtbSourceCode.SetProperty("tab.timmy.whinge.level", "1");

			// Makes the lexer compute fold levels, which the fold margin and AutomaticFold below
			// depend on.
			rtbSourceCode.SetProperty("fold", "1");
			rtbSourceCode.Margins[0].Width = 35;

			// Configure folding markers with respective symbols
			rtbSourceCode.Styles[ScintillaNET.Style.LineNumber].ForeColor = SystemColors.ControlDark;
			// Enable code folding
			rtbSourceCode.Margins[2].Type = ScintillaNET.MarginType.Symbol;
			// Margin 2 shows only the folder markers, and because it is Sensitive, clicks on it
			// reach the folding enabled by AutomaticFold.Click.
			rtbSourceCode.Margins[2].Mask = ScintillaNET.Marker.MaskFolders;
			rtbSourceCode.Margins[2].Sensitive = true;
			rtbSourceCode.Margins[2].Width = 20;

			// Customize the fold markers
			for (int i = ScintillaNET.Marker.FolderEnd; i <= ScintillaNET.Marker.FolderOpen; i++)
			{
				// The loop gives every marker in the folder range, from FolderEnd to FolderOpen,
				// the same colours; the lines after it then override single symbols and back
				// colours.
				rtbSourceCode.Markers[i].SetForeColor(SystemColors.ControlLightLight);
				rtbSourceCode.Markers[i].SetBackColor(SystemColors.ControlDark);
			}
			rtbSourceCode.Markers[ScintillaNET.Marker.Folder].Symbol = ScintillaNET.MarkerSymbol.BoxPlus;
			rtbSourceCode.Markers[ScintillaNET.Marker.Folder].SetBackColor(SystemColors.ControlText);
			rtbSourceCode.Markers[ScintillaNET.Marker.FolderOpen].Symbol = ScintillaNET.MarkerSymbol.BoxMinus;
			rtbSourceCode.Markers[ScintillaNET.Marker.FolderEnd].Symbol = ScintillaNET.MarkerSymbol.BoxPlusConnected;
			rtbSourceCode.Markers[ScintillaNET.Marker.FolderEnd].SetBackColor(SystemColors.ControlText);
			rtbSourceCode.Markers[ScintillaNET.Marker.FolderMidTail].Symbol = ScintillaNET.MarkerSymbol.TCorner;
			rtbSourceCode.Markers[ScintillaNET.Marker.FolderOpenMid].Symbol = ScintillaNET.MarkerSymbol.BoxMinusConnected;
			rtbSourceCode.Markers[ScintillaNET.Marker.FolderSub].Symbol = ScintillaNET.MarkerSymbol.VLine;
			rtbSourceCode.Markers[ScintillaNET.Marker.FolderTail].Symbol = ScintillaNET.MarkerSymbol.LCorner;

			// Enable automatic folding
			rtbSourceCode.AutomaticFold = (ScintillaNET.AutomaticFold.Show | ScintillaNET.AutomaticFold.Click | ScintillaNET.AutomaticFold.Change);

			// Configure the Python lexer styles
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Default].ForeColor = System.Drawing.Color.FromArgb(0x80, 0x80, 0x80);
			// Each token class of the Python lexer gets its own colour, with bold or italic for
			// comments, keywords, class and def names and operators.
			rtbSourceCode.Styles[ScintillaNET.Style.Python.CommentLine].ForeColor = System.Drawing.Color.FromArgb(0x00, 0x96, 0x00);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.CommentLine].Italic = true;
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Number].ForeColor = System.Drawing.Color.FromArgb(0x00, 0x68, 0x68);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.String].ForeColor = System.Drawing.Color.FromArgb(0x7f, 0x00, 0x7f);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Character].ForeColor = System.Drawing.Color.FromArgb(0x7f, 0x00, 0x7f);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Word].ForeColor = System.Drawing.Color.FromArgb(0x00, 0x00, 0xDD);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Word].Bold = true;
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Triple].ForeColor = System.Drawing.Color.FromArgb(0x7f, 0x00, 0x00);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.TripleDouble].ForeColor = System.Drawing.Color.FromArgb(0x7f, 0x00, 0x00);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.ClassName].ForeColor = System.Drawing.Color.FromArgb(0x00, 0x00, 0xff);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.ClassName].Bold = true;
			rtbSourceCode.Styles[ScintillaNET.Style.Python.DefName].ForeColor = System.Drawing.Color.FromArgb(0x00, 0x7f, 0x7f);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.DefName].Bold = true;
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Operator].Bold = true;
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Operator].ForeColor = System.Drawing.Color.FromArgb(0x00, 0x00, 0xDD);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.CommentBlock].ForeColor = System.Drawing.Color.FromArgb(0x7f, 0x7f, 0x7f);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.CommentBlock].Italic = true;
			// StringEol marks a string left open at the end of a line; FillLine paints its
			// background out to the window edge.
			rtbSourceCode.Styles[ScintillaNET.Style.Python.StringEol].BackColor = System.Drawing.Color.FromArgb(0xe0, 0xc0, 0xe0);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.StringEol].FillLine = true;
			rtbSourceCode.Styles[ScintillaNET.Style.Python.StringEol].ForeColor = System.Drawing.Color.FromArgb(0x00, 0x00, 0x00);
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Word2].ForeColor = System.Drawing.Color.Brown;
			rtbSourceCode.Styles[ScintillaNET.Style.Python.Decorator].ForeColor = System.Drawing.Color.FromArgb(0x80, 0x50, 0x00);
			// Whitespace is always drawn, in a very light grey, so tabs and spaces in Python
			// indentation can be told apart.
			rtbSourceCode.ViewWhitespace = ScintillaNET.WhitespaceMode.VisibleAlways;
			rtbSourceCode.SetWhitespaceForeColor(true, System.Drawing.Color.FromArgb(0xe6, 0xe6, 0xe6));

			string keyWords2 = "cdef cimport cpdef";
			string keyWords3 = "and as assert break class continue def del elif else except exec finally for from global if import in is lambda not or pass print raise return try while with yield< > = +*- / False none True abs round max min sum pow divmod int float str bool list tuple set dict len sorted reversed enumerate zip range input open  type id classmethod globals locals  dir";
			// Both lists go into keyword set 0, so the three Cython words get the Python.Word
			// style like the rest; the lists are joined with a space because entries are separated
			// by whitespace.
			rtbSourceCode.SetKeywords(0, keyWords3 + " " + keyWords2);// Python	
		}
		/// <summary>
		/// The tests run in a fixed order. Shift+F3 is checked before plain F3 because the plain F3
		/// test ignores modifiers and would also catch Shift+F3. Each key that is handled sets
		/// SuppressKeyPress so the editor does not also act on it.
		/// </summary>
		private void scintilla1_KeyDown(object sender, KeyEventArgs e)
		{
			// Handle the ctrl+shift+F and ctrl+I and ctrl+H key presses and suppress them.
			if (e.Control && (e.Shift && e.KeyCode == Keys.F))
			{
				_replaceEngine.ShowFind();
				e.SuppressKeyPress = true;
			}
			else if (e.Shift && e.KeyCode == Keys.F3)   // Find Last
			{
				_replaceEngine.Window.FindPrevious();
				e.SuppressKeyPress = true;
			}
			else if (e.KeyCode == Keys.F3)   // Find Next
			{
				_replaceEngine.Window.FindNext();
				e.SuppressKeyPress = true;
			}
			else if (e.Control && e.KeyCode == Keys.H)
			{
				_replaceEngine.ShowReplace();
				e.SuppressKeyPress = true;
			}
			else if (e.Control && e.KeyCode == Keys.I)
			{
				_replaceEngine.ShowIncrementalSearch();
				e.SuppressKeyPress = true;
			}
			else if (e.Control && e.KeyCode == Keys.G)
			{
				// The editor control is used directly, since the key may come from the find/replace window.
				new GoTo(rtbSourceCode).ShowGoToDialog();
				e.SuppressKeyPress = true;
			}
		}
		private void dlgEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// With no edits nothing is asked and the close or load goes ahead.
			if (!_is_changed) return;

			// The prompt names only the file, such as calc.py, or no name at all when no path is
			// known.
			var s = lblWorkFolder.Text.Length > 0 ? Path.GetFileName(lblWorkFolder.Text) : "";
			if (MessageBox.Show(this, @"Вы хотите сохранить изменения в файле " + s + @"?", @"Редактор Python", MessageBoxButtons.YesNo) !=
				DialogResult.Yes)
				return;

			// Saving goes through the same save dialog as the toolbar button.
			tsbSaveOnlySource_Click(null, null);
		}

		private void lblWorkFolder_TextChanged(object sender, EventArgs e)
		{
			// The save button is re-evaluated only when the path label changes. It starts disabled
			// from the designer and becomes enabled once a file has been loaded.
			tsbSaveOnlySource.Enabled = lblWorkFolder.Text.Length > 0 || _is_changed;
		}

		private void rtbSourceCode_TextChanged(object sender, EventArgs e)
		{
			// Fires on every edit, including the text set by a load, which tsbLoadSource_Click
			// clears afterwards.
			_is_changed = true;
		}
		#endregion
	}
}
