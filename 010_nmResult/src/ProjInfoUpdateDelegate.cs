/*
 * Declares a void delegate taking an nmProjInfoCls, an nmNvgState and a boolean.
 */
using nmSharedConst;

namespace nmResult
{
    public delegate void ProjInfoUpdateDelegate(nmProjInfo.nmProjInfoCls nmpiProjInfo, nmNvgState newNvgState, bool waitActivateControl);
}
