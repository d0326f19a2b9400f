/*
 * A tree view that lists an XPath document as owner-drawn nmXMLTreeNode items and updates a node's
 * highlighted part as the mouse moves. BuildTree clears the nodes and recreates one for each
 * non-attribute node below the document root, each reading its colors from the shared
 * _paintedElemPairs, while OnDrawNode hands painting to the node. On MouseMove the node under the
 * pointer updates its selected part and, when RedrawNeed says so, only its bounds are repainted.
 * GetXmlTreeNodeByNav maps a navigator back to a tree node by matching its ancestors level by
 * level.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using nmWinControls;

namespace nmProjSettings
{
    public partial class nmXMLTreeView : nmTreeView
    {
        private XPathNavigator _XPathNav;

        /// <summary>
        /// Shared by every node's Draw; the constructor replaces this default with a typographic
        /// format that neither wraps nor clips, keeping each label on one line.
        /// </summary>
        private StringFormat _stringFormat = new StringFormat();

        /// <summary>
        /// The same dictionary instance is handed to every node built, and the nodes read it only
        /// in their constructors.
        /// </summary>
        private Dictionary<XPathNavigator, Color> _paintedElemPairs = new Dictionary<XPathNavigator, Color>();

        public nmXMLTreeView()
        {
            InitializeComponent();

            DrawMode = TreeViewDrawMode.OwnerDrawText;

            _stringFormat = new StringFormat(StringFormat.GenericTypographic);
            _stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            
            this.FontChanged += new System.EventHandler(nmXMLTreeView_FontChanged);   
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.nmXMLTreeView_MouseMove);
        }

        public ImageList Images { get { return imageList; } }

        public XPathNavigator Navigator { get { return _XPathNav; } }

        private void nmXMLTreeView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The direct cast throws if a node of another type is under the pointer; GetNodeAt
            // returns null over empty space.
            nmXMLTreeNode node = (nmXMLTreeNode)GetNodeAt(e.X, e.Y);

            //наведение на пустое место
            if (node == null)
                return;

            //положение курсора относительно выделения в узле
            node.UpdateSelectedRegion();

            //проверка необходимости перерисовки
            if (!node.RedrawNeed(e.X, e.Y))
                return;

            RedrawByNode(node);
        }

        private void nmXMLTreeView_FontChanged(object sender, System.EventArgs e)
        {
        }

        protected override void OnDrawNode(System.Windows.Forms.DrawTreeNodeEventArgs e)
        {
            //если узел перименовывается, то отрисовка стандартная
            if (e.Node.IsEditing)
            {
                e.DrawDefault = true;
                return;
            }

            if (!e.Node.IsVisible)
                return;

            bool bIsHot = (e.State & TreeNodeStates.Hot) == TreeNodeStates.Hot;
            (e.Node as nmXMLTreeNode).Draw(e.Graphics, e.Bounds, _stringFormat, Font, bIsHot);
        }
        
        //перерисовать при изменении hot и selected state
        public void RedrawByNode(nmXMLTreeNode node)
        {
            // Update forces the invalidated node area to repaint immediately rather than on a
            // later paint message.
            Invalidate(node.Bounds);
            Update();
        }

        public void InitTree(XPathNavigator XPathNav, Dictionary<XPathNavigator, Color> paintedElemPairs)
        {
            _XPathNav = XPathNav;
            // The dictionary is kept by reference, so later Add and Remove calls here change the
            // caller's dictionary too.
            _paintedElemPairs = paintedElemPairs;

            BuildTree();
        }


        /// <summary>
        /// Colors already stored in built nodes do not change; a BuildTree call is what shows the
        /// new entry.
        /// </summary>
        public void AddPaintedElemToDictionary(
          string sXPath,
          Color clr)
        {
            _paintedElemPairs.Add(sXPath, _XPathNav, clr);
        }

        public void RemovePaintedElemFromDictionary(
          string sXPath)
        {
            _paintedElemPairs.Remove(sXPath, _XPathNav);
        }

        public void BuildTree()
        {
            this.BeginUpdate();
            Nodes.Clear();
            // MoveToRoot moves the stored navigator itself, not a copy, so Navigator is left on
            // the root.
            _XPathNav.MoveToRoot();
            UpdateNodes(_XPathNav.SelectChildren(XPathNodeType.All), Nodes);
            ExpandAll();
            this.EndUpdate();
        }

        private void UpdateNodes(XPathNodeIterator iterator, TreeNodeCollection treeNodes)
        {
            foreach (XPathNavigator XPathNav in iterator)
            {
                // The iterator may reuse one navigator for every item, so each node keeps its own
                // clone.
                XPathNavigator XPathNavClone = XPathNav.Clone();
                if (XPathNavClone.NodeType == XPathNodeType.Root || XPathNavClone.NodeType == XPathNodeType.Attribute)
                    continue;
                nmXMLTreeNode treeNode = new nmXMLTreeNode(XPathNavClone, _paintedElemPairs);
                treeNode.NodeFont = null;
                int idx = treeNodes.Add(treeNode);

                UpdateNodes(XPathNavClone.SelectChildren(XPathNodeType.All), treeNodes[idx].Nodes);
            }
        }

        public nmXMLTreeNode GetXmlTreeNodeByNav(XPathNavigator navigator)
        {
            if (navigator == null)
                throw new ArgumentNullException("navigator");

            // Example: for attribute y on top-level element a, the stack holds a on top and y
            // below; a is found among the top nodes, y matches none of a's children, so a's node
            // is returned.
            Stack<XPathNavigator> ancestors = GetAncestors(navigator);

            TreeNode treeNode = GetXmlTreeNode(ancestors);

            //элемент нижнего уровня не найден 
            if (treeNode == null)
                return null;
            return treeNode as nmXMLTreeNode;
        }

        private TreeNode GetXmlTreeNode(Stack<XPathNavigator> ancestors)
        {
            XPathNavigator ancestorNavigator = null;
            TreeNodeCollection treeNodeCollection = Nodes;
            TreeNode currentTreeNode = null;
            //проходим по всем нодам
            while (ancestors.Count > 0 && ((ancestorNavigator = ancestors.Pop()) != null))
            {
                //ищем нужный элемент
                foreach (TreeNode treeNode in treeNodeCollection)
                {
                    nmXMLTreeNode xmlTreeNode = treeNode as nmXMLTreeNode;
                    if (xmlTreeNode == null)
                        continue;
                    //нашли нужный
                    if (xmlTreeNode.Navigator.IsSamePosition(ancestorNavigator))
                    {
                        //запоминаем его и пополняем коллекцию нод
                        currentTreeNode = treeNode;
                        treeNodeCollection = treeNode.Nodes;
                        break;
                    }
                }
            }
            return currentTreeNode;
        }

        private Stack<XPathNavigator> GetAncestors(XPathNavigator navigator)
        {
            if (navigator == null)
                throw new ArgumentNullException("navigator");
            Stack<XPathNavigator> ancestors = new Stack<XPathNavigator>();

            // The starting navigator is pushed as passed and each parent step works on a fresh
            // clone, so the caller's navigator is not moved.
            while (navigator != null)
            {
                ancestors.Push(navigator);
                navigator = navigator.Clone();
                // The document root is never pushed because the tree has no node for it.
                if (!navigator.MoveToParent() || navigator.NodeType == XPathNodeType.Root)
                    break;
            }

            return ancestors;
        }
    }
}
