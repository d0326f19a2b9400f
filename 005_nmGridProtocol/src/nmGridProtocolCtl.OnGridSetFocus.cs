namespace nmGridProtocol
{
    public partial class nmGridProtocolCtl
    {
        /// <summary>
        /// Called from the Enter handlers of the three grids. As in nmProjSettingsManual.OnGridSetFocus, only
        /// the entered grid keeps a selection, and the project is told which grid is now current.
        /// </summary>
        private void OnGridSetFocus(nmGrid.nmGridCtl grd)
        {
            if (null == m_ProjInfo)
                return;

            grd.CursorHighLight = true;
            if (grd != grdInput) grdInput.ClearSelection();
            if (grd != grdOutput) grdOutput.ClearSelection();
            if (grd != grdSynthetic) grdSynthetic.ClearSelection();
            m_ProjInfo.oCurrentGraph = null;
            m_ProjInfo.oCurrentGrid = grd;
            m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
        }
    }
}
