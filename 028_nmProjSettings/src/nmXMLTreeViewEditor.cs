/*
 * A WinForms user control that shows an XML document in a tree view and floats a parameter-creator
 * popup over the tree part under the mouse. InitTree turns a file's parameter list into a map from
 * resolved navigators to background colours and passes it to the tree. Select and ClearSelect
 * highlight one element at a time and restore the colour it had before. Mouse moves place the
 * popup over the hovered text part; the popup's events colour the last hovered part or are
 * forwarded as OnCreateXMLParam. The extension classes resolve an XPath to exactly one navigator
 * and build a positional XPath back from a navigator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Drawing;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmWinControls;

namespace nmProjSettings
{
    /// <summary>
    /// Owns the tree view and the popup and keeps two small sets of state: the highlighted element
    /// and the last part the popup was placed over or painted.
    /// </summary>
    public class nmXMLTreeViewEditor : UserControl
    {
        /// <summary>
        /// Node and region the popup was last positioned over; nmXMLParamCreator_SetColorToXMLElem
        /// paints this pair when the popup supplies a colour.
        /// </summary>
        private nmXMLTreeNode _lastFocusedNode;
        /// <summary>
        /// Last node painted through the popup, kept with _iLastSetColorRegion so a later null
        /// colour can undo exactly that one paint.
        /// </summary>
        private nmXMLTreeNode _lastSetColorNode;
        private nmRedrawDriver m_RedrawDriver;
        /// <summary>
        /// Current highlight; together with _iSelectedElem and _clrOldSelectedElemColor it
        /// describes one element, and -1 or null means nothing is highlighted.
        /// </summary>
        private nmXMLTreeNode _selectedNode;
        /// <summary>
        /// Colour the highlighted element had before Select overwrote it, possibly null, restored
        /// by ClearSelect.
        /// </summary>
        private Color? _clrOldSelectedElemColor;
        private System.ComponentModel.IContainer components;
        private nmXMLTreeView nmXMLTreeView;
        private nmWinControls.nmXMLParamCreator nmXMLParamCreator;
        private int _iLastFocusedRegion = -1;
        private int _iLastSetColorRegion = -1;
        private int _iSelectedElem = -1;

        public nmXMLTreeViewEditor()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent because that is where the popup instance is
            // created.
            this.nmXMLParamCreator.SetColorToXMLElem += nmXMLParamCreator_SetColorToXMLElem;
            this.nmXMLParamCreator.OnCreateXMLParam += nmXMLParamCreator_OnCreateXMLParam;
            this.nmXMLParamCreator.DoClearEditor += nmXMLParamCreator_DoClearEditor;
        }

        private void nmXMLParamCreator_DoClearEditor()
        {
            ClearSelect();
        }

        public void BeginUpdate()
        {
            // A new redraw driver is made on each call, and EndUpdate uses the latest one, so
            // EndUpdate must follow a BeginUpdate.
            m_RedrawDriver = new nmShared.nmRedrawDriver(this);
            m_RedrawDriver.SetRedraw(false);
        }

        public void EndUpdate()
        {
            m_RedrawDriver.SetRedraw(true);
        }

        public void ClearTree()
        {
            nmXMLTreeView.Nodes.Clear();
        }

        public void InitTree(XPathNavigator nav, nmDataFileInfo dfi)
        {
            // Resets the popup before the tree is rebuilt, so it is not left over content from the
            // previous document.
            nmXMLParamCreator.ClearEditor();

            // формируем список элементов для окрашивания в требуемые цвета
            // при построении дерева
            Dictionary<XPathNavigator, Color> paintedElemList = new Dictionary<XPathNavigator, Color>();
            foreach (nmFileParamInfo fpi in dfi.Params)
            {
                // inParam maps to the fixed-input colour, outParam to the free-output colour, and
                // every other type to the transfer colour.
                Color clr = fpi.Type == nmFileParamType.inParam ?
                    nmMUISupport.clrBackColorParamInFixed :
                    (fpi.Type == nmFileParamType.outParam ?
                        nmMUISupport.clrBackColorParamOutFree :
                        nmMUISupport.clrBackColorParamTransfer);
                // The extension Add resolves fpi.Separator against nav; a parameter whose
                // expression matches no node or several nodes is skipped, since the false result
                // is ignored.
                paintedElemList.Add(fpi.Separator, nav, clr);
            }
            nmXMLTreeView.InitTree(nav, paintedElemList);
        }

        /// <summary>
        /// Same colour rule as InitTree, but for one parameter added after the tree was built.
        /// </summary>
        public void AddPaintedElemToDictionary(nmFileParamInfo fpi)
        {
            Color clr = fpi.Type == nmFileParamType.inParam ?
                    nmMUISupport.clrBackColorParamInFixed :
                    (fpi.Type == nmFileParamType.outParam ?
                        nmMUISupport.clrBackColorParamOutFree :
                        nmMUISupport.clrBackColorParamTransfer);
            nmXMLTreeView.AddPaintedElemToDictionary(fpi.Separator, clr);
        }

        public void Select(string sXPathExpr)
        {
            // Each step can fail (no unique match, no tree node, no element index), and any
            // failure leaves the current highlight untouched.
            XPathNavigator nav = GetNavigatorByXPath(sXPathExpr);
            if (nav == null)
            {
                return;
            }
            nmXMLTreeNode node = nmXMLTreeView.GetXmlTreeNodeByNav(nav);
            if (node == null)
            {
                return;
            }
            int iElemInex = node.GetElemInxedByNav(nav);
            if (-1 == iElemInex)
            {
                return;
            }
            // The object casts force reference comparison; reselecting the same element returns
            // early so its saved original colour is not replaced by the highlight colour.
            if ((object)_selectedNode == (object)node && _iSelectedElem == iElemInex)
            {
                return;
            }

            // Restores the previous highlight first, so at most one element is highlighted.
            ClearSelect();

            _selectedNode = node;
            _iSelectedElem = iElemInex;

            // Saved before the highlight is applied, so ClearSelect can put back this exact
            // colour, including null.
            _clrOldSelectedElemColor = node.GetBackColorByIndex(iElemInex);
            if (!node.IsVisible)
            {
                node.EnsureVisible();
            }
            node.SetBackColorByIndex(iElemInex, SystemColors.Highlight);
            nmXMLTreeView.RedrawByNode(node);
        }

        public bool IsSelected
        {
            get { return (_selectedNode != null && _iSelectedElem != -1); }
        }

        /// <summary>
        /// Pass false for bRedraw to defer repainting when several colour changes are made
        /// together.
        /// </summary>
        public void ClearSelect(bool bRedraw = true)
        {
            if (_selectedNode != null && _iSelectedElem != -1)
            {
                _selectedNode.SetBackColorByIndex(_iSelectedElem, _clrOldSelectedElemColor);
                if (bRedraw)
                {
                    nmXMLTreeView.RedrawByNode(_selectedNode);
                }
                _selectedNode = null;
                _iSelectedElem = -1;
                _clrOldSelectedElemColor = null;
            }
        }

        public bool ClearColorToElemByXp(string sXPathExpr, bool bRedraw = true)
        {
            // The highlight is cleared first because ClearSelect writes the saved colour back;
            // done later, it would repaint the colour this method removes.
            if (IsSelected)
            {
                ClearSelect(bRedraw);
            }

            XPathNavigator nav = GetNavigatorByXPath(sXPathExpr);
            if (nav == null)
            {
                return false;
            }
            nmXMLTreeNode node = nmXMLTreeView.GetXmlTreeNodeByNav(nav);
            if (node == null)
            {
                return false;
            }
            // The dictionary entry is removed before the index check, so it is gone even when the
            // method then returns false.
            nmXMLTreeView.RemovePaintedElemFromDictionary(sXPathExpr);
            int iElemInex = node.GetElemInxedByNav(nav);
            if (-1 == iElemInex)
            {
                return false;
            }
            node.SetBackColorByIndex(iElemInex, null);
            if (bRedraw)
            {
                nmXMLTreeView.RedrawByNode(node);
            }
            return true;
        }

        /// <summary>
        /// Leaves the highlight alone, so if this element is highlighted, a later ClearSelect
        /// restores its earlier colour over clr.
        /// </summary>
        public bool SetColorToElemByXPath(string sXPathExpr, Color? clr, bool bRedraw = true)
        {
            XPathNavigator nav = GetNavigatorByXPath(sXPathExpr);
            if (nav == null)
            {
                return false;
            }
            nmXMLTreeNode node = nmXMLTreeView.GetXmlTreeNodeByNav(nav);
            if (node == null)
            {
                return false;
            }
            int iElemInex = node.GetElemInxedByNav(nav);
            if (-1 == iElemInex)
            {
                return false;
            }
            node.SetBackColorByIndex(iElemInex, clr);
            if (bRedraw)
            {
                nmXMLTreeView.RedrawByNode(node);
            }
            return true;
        }

        private XPathNavigator GetNavigatorByXPath(string sXPathExpr)
        {
            // Requires exactly one match; an expression selecting several nodes is treated the
            // same as one selecting none.
            XPathNodeIterator iterator = nmXMLTreeView.Navigator.Select(sXPathExpr);
            if (iterator == null || iterator.Count != 1)
            {
                return null;
            }
            if (!iterator.MoveNext())
            {
                return null;
            }
            return iterator.Current;
        }

        public nmXMLTreeNode GetXmlTreeNodeByXPath(string sXPathExpr)
        {
            XPathNavigator nav = GetNavigatorByXPath(sXPathExpr);
            if (nav == null)
            {
                return null;
            }
            return nmXMLTreeView.GetXmlTreeNodeByNav(nav);
        }

        /// <summary>
        /// Decides per hovered text part whether the popup is shown, hidden or left as it is.
        /// </summary>
        private void nmXMLTreeViewOnMouseMove(nmXMLTreeNode node)
        {
            if (node != null && -1 != node.SelectedRegion)
            {
                if (node.SelectedType == nmXMLTextPartType.xmlTagText) // текст закрывающего тэга
                {
                    this.nmXMLParamCreator.Visible = false;
                }
                else
                {
                    // In value mode only attribute and tag values are accepted; in name mode every
                    // part except xmlOther is accepted.
                    if ((this.nmXMLParamCreator.IsValueSetMode && node.SelectedType != nmXMLTextPartType.xmlAttributeValue && node.SelectedType != nmXMLTextPartType.xmlTagValue) ||
                        (!this.nmXMLParamCreator.IsValueSetMode && node.SelectedType == nmXMLTextPartType.xmlOther))
                    {
                        // Rejected parts hide the popup, except xmlOther in name mode, which
                        // returns and leaves the popup where it was.
                        if (this.nmXMLParamCreator.IsValueSetMode || node.SelectedType != nmXMLTextPartType.xmlOther)
                        {
                            this.nmXMLParamCreator.Visible = false;
                        }
                        return;
                    }

                    // Parts that already have a background colour get no popup, and the remembered
                    // focused part is not changed.
                    if (node.SelectedBackGroundColor.HasValue)
                    {
                        return;
                    }

                    _lastFocusedNode = node;
                    _iLastFocusedRegion = node.SelectedRegion;

                    // режим считывания параметров
                    Point screenPoint = nmXMLTreeView.PointToScreen(node.SelectedAtrrRect.Location);
                    // Half the height difference centres the popup vertically on the region: popup
                    // 27 high, region 15 high gives 6, and Top is moved up by 6.
                    int heightDiff = Math.Abs(nmXMLParamCreator.Height - node.SelectedAtrrRect.Height) / 2;
                    this.nmXMLParamCreator.Location = this.PointToClient(screenPoint);
                    XPathNavigator nav = node.SelectedXMLElement;
                    if (this.nmXMLParamCreator.IsValueSetMode)
                    {
                        // Value mode passes the element's XPath with its value; name mode passes
                        // the name for name parts and the value for any other part.
                        this.nmXMLParamCreator.SetValuePart(nav.GetXPath(), nav.Value);
                    }
                    else
                    {
                        this.nmXMLParamCreator.SetNamePart(node.SelectedType == nmXMLTextPartType.xmlAttributeName ||
                            node.SelectedType == nmXMLTextPartType.xmlTagName ?
                            nav.Name : nav.Value);
                    }
                    this.nmXMLParamCreator.Top -= heightDiff;
                    this.nmXMLParamCreator.Visible = true;
                }
            }
            else
            {
                // Off any region, value mode hides the popup while name mode keeps it showing.
                if (this.nmXMLParamCreator.IsValueSetMode)
                {
                    this.nmXMLParamCreator.Visible = false;
                }
            }
        }

        public event nmEventHandlerOnCreateXMLParam OnCreateXMLParam;
        private void FireOnCreateXMLParam(string sParamName, string sXPathExpr, string sSampleValue)
        {
            // The popup is hidden before subscribers run, whether or not any are attached.
            this.nmXMLParamCreator.Visible = false;
            if (OnCreateXMLParam != null)
            {
                OnCreateXMLParam(sParamName, sXPathExpr, sSampleValue);
            }
        }

        public event nmEventHandler_SelectionChanged SelectionChanged;
        protected void FireSelectionChanged(string selectedElem)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, selectedElem);
            }
        }

        public event nmEventHandler_MouseGoingThroughElem MouseGoingThroughElem;
        private void FireMouseGoingThroughElem(string selectedElem)
        {
            if (MouseGoingThroughElem == null)
            {
                return;
            }
            MouseGoingThroughElem(this, selectedElem);
        }

        private void nmXMLParamCreator_SetColorToXMLElem(Color? clr)
        {
            // A colour paints the last focused part and records it; null clears only the most
            // recently painted part, so one paint can be undone.
            if (clr.HasValue)
            {
                if (_lastFocusedNode == null)
                {
                    return;
                }
                _lastFocusedNode.SetBackColorByIndex(_iLastFocusedRegion, clr.Value);
                nmXMLTreeView.RedrawByNode(_lastFocusedNode);

                _iLastSetColorRegion = _iLastFocusedRegion;
                _lastSetColorNode = _lastFocusedNode;
            }
            else
            {
                if (_lastSetColorNode == null)
                {
                    return;
                }
                _lastSetColorNode.SetBackColorByIndex(_iLastSetColorRegion, null);
                nmXMLTreeView.RedrawByNode(_lastSetColorNode);

                _iLastSetColorRegion = -1;
                _lastSetColorNode = null;
            }
        }

        private void nmXMLTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            // GetNodeAt returns null over empty space, and then the handlers get null and
            // subscribers get a null XPath.
            nmXMLTreeNode node = (nmXMLTreeNode)nmXMLTreeView.GetNodeAt(e.X, e.Y);
            nmXMLTreeViewOnMouseMove(node);
            // Raised on every mouse move, with the hovered element's XPath or null.
            FireMouseGoingThroughElem(node != null && (node.SelectedRegion != -1) ?
                node.SelectedXMLElement.GetXPath() : null);
        }

        private void nmXMLParamCreator_OnCreateXMLParam(string sParamName, string sXPathExpr, string sSampleValue)
        {
            FireOnCreateXMLParam(sParamName, sXPathExpr, sSampleValue);
        }

        private void nmXMLTreeView_VisibleChanged(object sender, EventArgs e)
        {
            // Any change in the tree's visibility resets the popup.
            nmXMLParamCreator.ClearEditor();
        }

        private void nmXMLTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            nmXMLTreeNode node = (nmXMLTreeNode)e.Node;
            // Reports the element under the node's currently selected region, not the node as a
            // whole, or null when no region is selected.
            FireSelectionChanged(node != null && (node.SelectedRegion != -1) ?
                node.SelectedXMLElement.GetXPath() : null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.nmXMLParamCreator = new nmWinControls.nmXMLParamCreator();
            this.nmXMLTreeView = new nmXMLTreeView();
            this.SuspendLayout();
            // 
            // nmXMLParamCreator
            // 
            this.nmXMLParamCreator.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.nmXMLParamCreator.BorderStyle = BorderStyle.FixedSingle;
            this.nmXMLParamCreator.IsValueSetMode = true;
            this.nmXMLParamCreator.Location = new Point(27, 101);
            this.nmXMLParamCreator.Name = "nmXMLParamCreator";
            this.nmXMLParamCreator.Size = new Size(89, 27);
            this.nmXMLParamCreator.TabIndex = 1;
            this.nmXMLParamCreator.Visible = false;
            // 
            // nmXMLTreeView
            // 
            this.nmXMLTreeView.Dock = DockStyle.Fill;
            this.nmXMLTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.nmXMLTreeView.Font = new Font("Microsoft Sans Serif", 9F);
            this.nmXMLTreeView.HotTracking = true;
            this.nmXMLTreeView.Location = new Point(0, 0);
            this.nmXMLTreeView.Name = "nmXMLTreeView";
            this.nmXMLTreeView.Size = new Size(367, 312);
            this.nmXMLTreeView.TabIndex = 0;
            this.nmXMLTreeView.AfterSelect += new TreeViewEventHandler(this.nmXMLTreeView_AfterSelect);
            this.nmXMLTreeView.VisibleChanged += new EventHandler(this.nmXMLTreeView_VisibleChanged);
            this.nmXMLTreeView.MouseMove += new MouseEventHandler(this.nmXMLTreeView_MouseMove);
            // 
            // nmXMLTreeViewEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.nmXMLParamCreator);
            this.Controls.Add(this.nmXMLTreeView);
            this.Name = "nmXMLTreeViewEditor";
            this.Size = new Size(367, 312);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Lets a navigator-to-colour dictionary be filled, queried and trimmed by XPath or by
    /// position.
    /// </summary>
    public static class paintedElemListExtensions
    {
        public static Color? GetColor(this Dictionary<XPathNavigator, Color> navColorDictionary, XPathNavigator navToCompare)
        {  // поиск значения в словаре, static extension метод
            // Compares keys with IsSamePosition, not by dictionary lookup, so each call is a pass
            // over all entries; returns null when no key matches.
            foreach (KeyValuePair<XPathNavigator, Color> kvp in navColorDictionary)
            {
                if (kvp.Key.IsSamePosition(navToCompare))
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        public static bool Add(this Dictionary<XPathNavigator, Color> navColorDictionary, string sXPathExpr, XPathNavigator baseNav, Color clr)
        {
            // Same rule as GetNavigatorByXPath: exactly one match, otherwise false and nothing is
            // added.
            XPathNodeIterator iterator = baseNav.Select(sXPathExpr);
            if (iterator == null || iterator.Count != 1)
            {
                return false;
            }
            if (!iterator.MoveNext())
            {
                return false;
            }
            navColorDictionary.Add(iterator.Current, clr);
            return true;
        }

        public static bool Remove(this Dictionary<XPathNavigator, Color> navColorDictionary, string sXPathExpr, XPathNavigator baseNav)
        {
            XPathNodeIterator iterator = baseNav.Select(sXPathExpr);
            if (iterator == null || iterator.Count != 1)
            {
                return false;
            }
            if (!iterator.MoveNext())
            {
                return false;
            }
            // Returns the dictionary's own result, so false also covers a resolved navigator that
            // is not a key.
            return navColorDictionary.Remove(iterator.Current);
        }
    }

    public static class XPathNavigatorExtensions
    {
        /// <summary>
        /// Builds the path recursively by prefixing the parent's path to this node's step.
        /// </summary>
        public static string GetXPath(this XPathNavigator node)
        {
            string xpath;
            if (node.NodeType == XPathNodeType.Attribute)
            {
                // An attribute step is appended to its owner element's path, and attributes never
                // get a position index.
                xpath = "/@" + node.Name;

                XPathNavigator ownerNode = node.Clone();
                ownerNode.MoveToParent();
                xpath = ownerNode.GetXPath() + xpath;
            }
            else
            {
                if (node.NodeType == XPathNodeType.Text)
                {
                    xpath = "/text()";
                }
                else
                {
                    xpath = "/" + node.Name;
                }

                XPathNavigator parentNode = node.Clone();
                if (parentNode.MoveToParent())
                {
                    // Siblings are matched by this node's name with an empty namespace URI, and an
                    // index is added only when there are two or more of them.
                    XPathNodeIterator iterator = parentNode.SelectChildren(node.Name, "");
                    if (iterator != null && iterator.Count > 1)
                    {
                        // The index is 1-based: the third of several item siblings under list ends
                        // in /list/item[3].
                        int i = 1;
                        foreach (XPathNavigator sibling in iterator)
                        {
                            if (sibling.IsSamePosition(node))
                            {
                                break;
                            }
                            i++;
                        }
                        xpath += "[" + i + "]";
                    }

                    xpath = parentNode.GetXPath() + xpath;
                }
            }

            return xpath;
        }
    }
}
