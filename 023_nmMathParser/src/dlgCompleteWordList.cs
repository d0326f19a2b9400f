/*
 * Shows a borderless list of strings for the user to pick from. Enter or a double-click stores the
 * chosen item in Selected and hides the form, while Escape hides it with Selected set to null. A
 * close request on a visible modeless form only hides it. Callers set Items, may call SelectItem,
 * and read Selected once the form is hidden.
 */
using System.Collections.Generic;


namespace nmMathParser {
	public partial class dlgCompleteWordList : System.Windows.Forms.Form {
		public dlgCompleteWordList() {
			InitializeComponent();
		}
		public void SelectItem(int index, bool focus=true) {
		if(ItemsCount == 0) {
			return;
			}
			// Clamps the index into range: with 5 items, -3 selects 0 and 9 selects 4.
			listBox.SelectedIndex = (index <= 0?0:(index >= ItemsCount?ItemsCount-1:index));
		if(focus && listBox.Visible) {
			listBox.Focus();
			}
		}
		public int SelectedIndex {
			get { return listBox.SelectedIndex; }
			}
		public List<string> Items {
			get {
				List<string> res = new List<string>();
				foreach(var it in listBox.Items) {
					res.Add(it.ToString());
					}
				return res;
				}
			set {
				listBox.Items.Clear();
				if(value != null && value.Count > 0) {
					listBox.Items.AddRange(value.ToArray());
					}
				}
			}
		public int ItemsCount {
			get { return listBox.Items.Count; }
			}
		public void Hide(bool ok) {
			// Selected is null on cancel or when nothing is selected, so readers must check for
			// null.
			Selected = !ok || listBox.SelectedItem == null?null:listBox.SelectedItem.ToString();
			base.Hide();
			}
		private void listBox_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			Hide(true);
			}
		private void dlgCompleteWordList_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
		// Modal or disposed forms close normally.
		if(Modal || IsDisposed) {
			return;
			}
			else if(Visible) {
				// The parameterless Hide leaves Selected unchanged.
				Hide();
				e.Cancel = true;
				return;
				}
			}
		private void listBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			switch(e.KeyCode) {
			case System.Windows.Forms.Keys.Return:
				Hide(true);
				break;
			case System.Windows.Forms.Keys.Escape:
				Hide(false);
				break;
			case System.Windows.Forms.Keys.Tab:
				// Tab returns focus to the editor without hiding the list or changing Selected.
				if(ParentEditor != null) {
					ParentEditor.Focus();
					}
				break;
				}
			}
		public string Selected;
		public System.Windows.Forms.TextBox ParentEditor;
		private void dlgCompleteWordList_Activated(object sender, System.EventArgs e) {
			listBox.Focus();
		// Preselects the first item so that Enter has something to accept.
		if(listBox.SelectedIndex < 0 && listBox.Items.Count > 0) {
			listBox.SelectedIndex = 0;
			}
			}
		}
	}
