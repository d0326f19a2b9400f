// The member of nmParametricTask that nmMainCtl calls when the formulas of a study no longer fit the
// project: the calculated outputs of the study's protocol are cleared, its planned inputs stay.
namespace nmProjInfo
{
    public partial class nmParametricTask
    {
        public void ClearOutputs(nmProjInfoCls proj) { ParamStudioProtocol.ClearOutputs(); }
    }
}
