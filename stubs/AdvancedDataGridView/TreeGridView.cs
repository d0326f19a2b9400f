// Stand-in for AdvancedDataGridView's TreeGridView: a DataGridView whose rows (TreeGridNode) form a
// tree. Root nodes are always shown; the children of a node are rows of the grid while it is
// expanded. The first TreeGridColumn draws the indent, a +/- box and the node's image; a click on
// the box expands or collapses the node. Only the members that the callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    public class TreeGridView : DataGridView
    {
        private readonly TreeGridNodeCollection _nodes;

        public TreeGridView()
        {
            _nodes = new TreeGridNodeCollection(this, null);
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
        }

        public TreeGridNodeCollection Nodes { get { return _nodes; } }

        public ImageList ImageList { get; set; }

        internal void ShowNode(TreeGridNode node, int rowIndex)
        {
            if (node.Cells.Count == 0) node.CreateCells(this);
            Rows.Insert(rowIndex, node);
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Rows[e.RowIndex].Cells[e.ColumnIndex] is TreeGridCell cell)
            {
                TreeGridNode node = cell.OwningNode;
                if (node != null && node.Nodes.Count > 0 && e.X < cell.GlyphRight)
                {
                    if (node.IsExpanded) node.Collapse(); else node.Expand();
                    return;
                }
            }
            base.OnCellMouseDown(e);
        }
    }

    public class TreeGridNode : DataGridViewRow
    {
        internal TreeGridView _grid;
        internal TreeGridNode _parent;
        private bool _expanded;
        private int _imageIndex = -1;
        private readonly TreeGridNodeCollection _nodes;

        public TreeGridNode()
        {
            _nodes = new TreeGridNodeCollection(null, this);
        }

        public TreeGridNodeCollection Nodes { get { return _nodes; } }

        public TreeGridNode Parent { get { return _parent; } }

        /// <summary>Root nodes have level 1, their children 2, and so on.</summary>
        public int Level { get { return _parent == null ? 1 : _parent.Level + 1; } }

        public bool IsExpanded { get { return _expanded; } }

        public ImageList ImageList { get { return _grid != null ? _grid.ImageList : null; } }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; if (IsShown) _grid.InvalidateRow(Index); }
        }

        public int RowIndex { get { return Index; } }

        internal bool IsShown { get { return DataGridView != null && Index >= 0; } }

        /// <summary>Whether the node is shown as a row: root nodes always, others while their parent is shown and expanded.</summary>
        internal bool ShouldShow { get { return _parent == null ? _grid != null : _parent.IsShown && _parent._expanded; } }

        public bool Expand()
        {
            _expanded = true;
            if (IsShown)
                foreach (TreeGridNode child in _nodes)
                    child.Show();
            return true;
        }

        public bool Collapse()
        {
            foreach (TreeGridNode child in _nodes)
                child.Hide();
            _expanded = false;
            return true;
        }

        internal void Show()
        {
            if (IsShown || !ShouldShow) return;
            _grid.ShowNode(this, DisplayIndex());
            if (_expanded)
                foreach (TreeGridNode child in _nodes)
                    child.Show();
        }

        internal void Hide()
        {
            foreach (TreeGridNode child in _nodes)
                child.Hide();
            if (IsShown) _grid.Rows.Remove(this);
        }

        /// <summary>The row index this node takes: after the shown rows of its previous sibling, else after its parent.</summary>
        private int DisplayIndex()
        {
            TreeGridNodeCollection siblings = _parent == null ? _grid.Nodes : _parent.Nodes;
            int k = siblings.IndexOf(this);
            for (int i = k - 1; i >= 0; i--)
                if (siblings[i].IsShown) return siblings[i].LastShownRow() + 1;
            return _parent == null ? 0 : _parent.Index + 1;
        }

        private int LastShownRow()
        {
            for (int i = _nodes.Count - 1; i >= 0; i--)
                if (_nodes[i].IsShown) return _nodes[i].LastShownRow();
            return Index;
        }

        internal void Attach(TreeGridView grid)
        {
            _grid = grid;
            foreach (TreeGridNode child in _nodes)
                child.Attach(grid);
        }
    }

    public class TreeGridNodeCollection : IEnumerable<TreeGridNode>
    {
        private readonly List<TreeGridNode> _list = new List<TreeGridNode>();
        private readonly TreeGridView _grid;
        private readonly TreeGridNode _owner;

        internal TreeGridNodeCollection(TreeGridView grid, TreeGridNode owner)
        {
            _grid = grid;
            _owner = owner;
        }

        private TreeGridView Grid { get { return _owner != null ? _owner._grid : _grid; } }

        public int Count { get { return _list.Count; } }

        public TreeGridNode this[int index] { get { return _list[index]; } }

        public int IndexOf(TreeGridNode node) { return _list.IndexOf(node); }

        public TreeGridNode Add() { return Insert(_list.Count); }

        public TreeGridNode Add(params object[] values) { return Insert(_list.Count, values); }

        public TreeGridNode Insert(int index) { return Insert(index, null); }

        public TreeGridNode Insert(int index, params object[] values)
        {
            TreeGridNode node = new TreeGridNode();
            node._parent = _owner;
            _list.Insert(index, node);
            TreeGridView grid = Grid;
            if (grid != null)
            {
                node.Attach(grid);
                node.CreateCells(grid);
                if (values != null)
                    for (int i = 0; i < values.Length && i < node.Cells.Count; i++)
                        node.Cells[i].Value = values[i];
                node.Show();
            }
            return node;
        }

        public bool Remove(TreeGridNode node)
        {
            if (!_list.Contains(node)) return false;
            node.Hide();
            _list.Remove(node);
            return true;
        }

        public void Clear()
        {
            foreach (TreeGridNode node in _list)
                node.Hide();
            _list.Clear();
        }

        public IEnumerator<TreeGridNode> GetEnumerator() { return _list.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public TreeGridColumn()
        {
            CellTemplate = new TreeGridCell();
        }

        /// <summary>The image of a node that has no ImageIndex of its own.</summary>
        public Image DefaultNodeImage { get; set; }
    }

    public class TreeGridCell : DataGridViewTextBoxCell
    {
        private const int IndentWidth = 16;
        private const int GlyphSize = 9;

        public TreeGridNode OwningNode { get { return OwningRow as TreeGridNode; } }

        /// <summary>The x (within the cell) up to which a click toggles the node.</summary>
        internal int GlyphRight { get { TreeGridNode n = OwningNode; return n == null ? 0 : n.Level * IndentWidth; } }

        private Image NodeImage
        {
            get
            {
                TreeGridNode n = OwningNode;
                if (n != null && n.ImageList != null && n.ImageIndex >= 0 && n.ImageIndex < n.ImageList.Images.Count) return n.ImageList.Images[n.ImageIndex];
                TreeGridColumn c = OwningColumn as TreeGridColumn;
                return c == null ? null : c.DefaultNodeImage;
            }
        }

        private int ImageWidth { get { Image i = NodeImage; return i == null ? 0 : i.Width + 2; } }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            TreeGridNode node = OwningNode;
            if (node == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            int indent = node.Level * IndentWidth + ImageWidth;
            Padding old = cellStyle.Padding;
            cellStyle.Padding = new Padding(old.Left + indent, old.Top, old.Right, old.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            cellStyle.Padding = old;

            int glyphX = cellBounds.Left + (node.Level - 1) * IndentWidth + (IndentWidth - GlyphSize) / 2;
            int glyphY = cellBounds.Top + (cellBounds.Height - GlyphSize) / 2;
            if (node.Nodes.Count > 0)
            {
                graphics.DrawRectangle(Pens.Gray, glyphX, glyphY, GlyphSize - 1, GlyphSize - 1);
                graphics.DrawLine(Pens.Black, glyphX + 2, glyphY + GlyphSize / 2, glyphX + GlyphSize - 3, glyphY + GlyphSize / 2);
                if (!node.IsExpanded)
                    graphics.DrawLine(Pens.Black, glyphX + GlyphSize / 2, glyphY + 2, glyphX + GlyphSize / 2, glyphY + GlyphSize - 3);
            }
            if (ImageWidth > 0)
            {
                Image image = NodeImage;
                graphics.DrawImage(image, cellBounds.Left + node.Level * IndentWidth, cellBounds.Top + (cellBounds.Height - image.Height) / 2);
            }
        }
    }
}
