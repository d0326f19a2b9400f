/*
 * Handler signature with sender, element, its nmProjInfoElemIndex and ExpandEventArgs for
 * collapsing.
 */
using nmProjInfo;


namespace nmChart
{
    public delegate void ElemCollapseHandler(object sender, object elem, nmProjInfoElemIndex index, ExpandEventArgs e);
}
