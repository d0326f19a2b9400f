using System.Collections.Generic;
using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>A list of tree nodes (e.g. the nodes to remove once a walk over the tree is done).</summary>
    public class nmTreeNodeCln : List<TreeNode>
    {
    }
}
