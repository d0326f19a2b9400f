using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>
    /// Keeps which nodes of a tree view are expanded, and which is selected, as a string: one entry
    /// per node path (the node texts joined by '/') separated by '|', the selected one marked by a
    /// leading '*'. loadTree expands the nodes listed and sets _selectedTreeNode to the one marked.
    /// </summary>
    public static class nmTrVwExpndStatusHelper
    {
        public static TreeNode _selectedTreeNode;

        public static string saveTree(TreeView trv)
        {
            StringBuilder sb = new StringBuilder();
            Save(trv.Nodes, trv.SelectedNode, sb);
            return sb.ToString();
        }

        private static void Save(TreeNodeCollection nodes, TreeNode selected, StringBuilder sb)
        {
            foreach (TreeNode nd in nodes)
            {
                string path = nd.FullPath.Replace('|', ' ');
                if (nd.IsExpanded) sb.Append(sb.Length > 0 ? "|" : "").Append(path);
                if (nd == selected) sb.Append(sb.Length > 0 ? "|*" : "*").Append(path);
                Save(nd.Nodes, selected, sb);
            }
        }

        public static void loadTree(TreeView trv, string status)
        {
            _selectedTreeNode = null;
            if (string.IsNullOrEmpty(status)) return;
            trv.PathSeparator = "/";
            HashSet<string> expanded = new HashSet<string>();
            string selected = null;
            foreach (string entry in status.Split('|'))
            {
                if (entry.StartsWith("*")) selected = entry.Substring(1);
                else expanded.Add(entry);
            }
            Load(trv.Nodes, expanded, selected);
        }

        private static void Load(TreeNodeCollection nodes, HashSet<string> expanded, string selected)
        {
            foreach (TreeNode nd in nodes)
            {
                string path = nd.FullPath.Replace('|', ' ');
                if (expanded.Contains(path)) nd.Expand();
                if (path == selected) _selectedTreeNode = nd;
                Load(nd.Nodes, expanded, selected);
            }
        }
    }
}
