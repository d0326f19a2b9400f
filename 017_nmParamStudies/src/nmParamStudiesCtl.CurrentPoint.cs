// nmParamStudiesCtl.CurrentPoint, which the detail area (022 nmDetailCtl) reads:
// the point of the protocol grid's current row, built as the row's CellEnter handler builds it.
using System;
using nmProjInfo;

namespace nmParamStudies
{
    public partial class nmParamStudiesCtl
    {
        /// <summary>Null without a project or when the header row is current.</summary>
        public iosoProjectDataPoint CurrentPoint
        {
            get
            {
                int iRowIndex = grdsProtocol.InParamsGrid.CurrentRowIndex;
                if (m_ProjInfo == null || iRowIndex <= 0)
                    return null;
                int iIndex = Convert.ToInt32(((object[,])grdsProtocol.InParamsGrid.ValueArr)[iRowIndex, 0]);
                return new iosoProjectDataPoint(iosoProjectDataPoint.SrcTypes._isParamStudyGrid_, m_ProjInfo.idCurrentParamTask, iIndex, grdsProtocol.Protocol[iIndex - 1]);
            }
        }
    }
}
