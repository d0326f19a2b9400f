/*
 * Extends the WinForms TreeView with four features: owner-drawn node labels, skipping message 20
 * and node painting during an update batch, logging of exceptions from window message handling,
 * and text search over the nodes. BeginUpdate and EndUpdate switch a shared refresh flag that both
 * WndProc and OnDrawNode read, so the two calls must be paired. The label-edit event handlers
 * record which node is being edited, so OnDrawNode can leave that node's selected text to the
 * system. FindNext and FindPrevious flatten the tree in depth-first order, find the selected node
 * in that list, scan one way from it for a substring match and can select the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmSharedConst;
using nmMUISupport = nmMUI.nmMUISupport;
using nmShared;

namespace nmWinControls
{
	public class nmTreeView : TreeView
	{
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The BeforeLabelEdit handler sets this flag and AfterLabelEdit clears it. Together with
		/// _editingNode, it tells OnDrawNode which selected node is being edited.
		/// </summary>
		private bool _isEditingLabel = false;
		private TreeNode _editingNode = null;

		public bool IsEditingLabel => _isEditingLabel;
		public TreeNode EditingNode => _editingNode;

		/// <summary>
		/// True between BeginUpdate and EndUpdate. It is a plain bool and does not count nesting,
		/// so the first EndUpdate clears it even after several BeginUpdate calls.
		/// </summary>
		private bool _bIsTreeViewRefresh = false;

		public Color SelectionForeColor = SystemColors.HighlightText;
		public Color SelectionBackColor = iosoColor.BackHighlight;

		public nmTreeView() : base()
		{
			this.InitializeComponent();

			// OwnerDrawText makes the control call OnDrawNode for each node's label, while the
			// control still draws lines, glyphs and images itself.
			this.DrawMode = TreeViewDrawMode.OwnerDrawText;

			this.BeforeLabelEdit += (s, e) => {
				_editingNode = e.Node;
				_isEditingLabel = true;
			};

			this.AfterLabelEdit += (s, e) => {
				_editingNode = null;
				_isEditingLabel = false;
			};
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		/// <summary>
		/// This hides the base method rather than overriding it, so the flag is set only when the
		/// call goes through an nmTreeView reference; a call through a TreeView reference reaches
		/// only the base method.
		/// </summary>
		public new void BeginUpdate()
		{
			_bIsTreeViewRefresh = true;
			base.BeginUpdate();
		}

		public new void EndUpdate()
		{
			_bIsTreeViewRefresh = false;
			base.EndUpdate();
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// While the refresh flag is set, message 20 is dropped before the base control handles
			// it.
			if ((m.Msg == 20) && _bIsTreeViewRefresh)
				return;

			// Any exception from base handling is logged with the message fields as text and then
			// swallowed, so it does not reach the message loop.
			try
			{
				base.WndProc(ref m);
			}
			catch (Exception ex)
			{
				IntPtr intPtr = m.HWnd;
				string strHWnd = m.HWnd.ToString();

				intPtr = m.LParam;
				string strLParam = m.LParam.ToString();

				intPtr = m.WParam;
				string strWParam = m.WParam.ToString();

				intPtr = m.Result;
				string strResult = m.Result.ToString();

				SharedLog.AddToLog(string.Format("nmTreeView.WndProc(Msg: {0}, HWnd: {1}, LParam: {2}, WParam: {3}, Result: {4})", m.Msg, strHWnd, strLParam, strWParam, strResult), ex, false);
			}
		}

		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			if (_bIsTreeViewRefresh)
				return;

			var font = e.Node.NodeFont ?? Font;
			var text = e.Node.Text;
			var bounds = e.Bounds;

			// Измеряем текст и корректируем ширину при необходимости
			var textSize = e.Graphics.MeasureString(text, font);
			// If the label does not fit, the bounds are widened to the measured width plus 2
			// pixels. For example, a 40-pixel bound and a measured 57.6 become 59.6, which rounds
			// to 60.
			textSize.Width += 2;
			if (bounds.Width < textSize.Width)
				bounds.Width = (int)Math.Round(textSize.Width);

			if ((e.State & TreeNodeStates.Selected) != 0)
			{
				// Выделенный узел
				bool isEditing = IsEditingLabel && e.Node == EditingNode;
				// A selected node that is being edited gets the control's normal back color, so
				// the edit box sits on a plain background.
				Color bg = isEditing ? BackColor : SelectionBackColor;

				// Фон
				e.Graphics.FillRectangle(new SolidBrush(bg), bounds);

				if (isEditing)
					return; // Во время редактирования рисуем системой

				// Рамка и текст
				var textColor = SystemColors.HighlightText;
				// Selected text is drawn in the system highlight text color over the chosen
				// background, inside a focus rectangle.
				ControlPaint.DrawFocusRectangle(e.Graphics, bounds, textColor, bg);
				TextRenderer.DrawText(e.Graphics, text, font, bounds, textColor, bg, TextFormatFlags.Default);
			}
			else
			{
				// Обычный узел
				Color foreColor = e.Node.ForeColor == Color.Empty ? ForeColor : e.Node.ForeColor;
				Color backColor = e.Node.BackColor == Color.Empty ? BackColor : e.Node.BackColor;

				// Рисуем фон через системные Brush
				e.Graphics.FillRectangle(SystemBrushes.Window, bounds);
				TextRenderer.DrawText(e.Graphics, text, font, bounds, foreColor, TextFormatFlags.Default);
			}
		}

		public TreeNode FindNext(string searchText, bool ignoreCase = true, bool selectFound = true)
		{
			var allNodes = GetAllNodes(this.Nodes);
			int startIndex = GetStartIndex(allNodes, this.SelectedNode);

			var foundNode = SearchForward(allNodes, searchText, startIndex, ignoreCase);
			if (selectFound)
				HandleSearchResult(foundNode);
			
			return foundNode;
		}

		public TreeNode FindPrevious(string searchText, bool ignoreCase = true, bool selectFound = true)
		{
			var allNodes = GetAllNodes(this.Nodes);
			int startIndex = GetStartIndex(allNodes, this.SelectedNode);

			var foundNode = SearchBackward(allNodes, searchText, startIndex, ignoreCase);
			if (selectFound)
				HandleSearchResult(foundNode);

			return foundNode;
		}

		/// <summary>
		/// Pre-order walk: each node is followed by all its descendants, including those in
		/// collapsed branches, so the list follows the top-to-bottom order of the fully expanded
		/// tree.
		/// </summary>
		private static List<TreeNode> GetAllNodes(TreeNodeCollection nodes)
		{
			var all = new List<TreeNode>();
			foreach (TreeNode n in nodes)
			{
				all.Add(n);
				all.AddRange(GetAllNodes(n.Nodes));
			}
			return all;
		}

		private static int GetStartIndex(List<TreeNode> nodes, TreeNode selectedNode)
		{
			// Returning -1 when nothing is selected makes SearchForward start at index 0 and
			// SearchBackward start at the last node.
			if (selectedNode == null) return -1;
			return nodes.IndexOf(selectedNode);
		}

		private static TreeNode SearchForward(List<TreeNode> nodes, string searchText, int startIndex, bool ignoreCase)
		{
			if (nodes.Count == 0) return null;
			var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

			// The scan stops at the end of the list without wrapping around. An empty searchText
			// matches the very next node, and a null one throws ArgumentNullException.
			for (int i = startIndex + 1; i < nodes.Count; i++)
				if (nodes[i].Text.IndexOf(searchText, comparison) >= 0)
					return nodes[i];

			return null;
		}

		private static TreeNode SearchBackward(List<TreeNode> nodes, string searchText, int startIndex, bool ignoreCase)
		{
			if (nodes.Count == 0) return null;
			var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

			// If the selected node is at index 0, from is -1, the loop never runs, and the method
			// returns null.
			int from = startIndex >= 0 ? startIndex - 1 : nodes.Count - 1;
			for (int i = from; i >= 0; i--)
				if (nodes[i].Text.IndexOf(searchText, comparison) >= 0)
					return nodes[i];

			return null;
		}

		private void HandleSearchResult(TreeNode foundNode)
		{
			if (foundNode != null)
			{
				this.SelectedNode = foundNode;
				foundNode.EnsureVisible();
			}
			else
			{
				// A null result shows a modal message box saying no more nodes were found, and the
				// selection stays unchanged.
				MessageBox.Show("Узлы больше не найдены");
			}
		}
	}
}
