using System;
using System.Drawing;
using nmGrid;
using nmProjInfo;
using nmShared;

namespace nmGridProtocol
{
    /// <summary>
    /// Delegate for the 'ShowFilters' event
    /// </summary>
    public delegate void nmEventHandlerShowFilters(object sender);

    /// <summary>
    /// Delegate for the 'QueryFilterGrid' event
    /// </summary>
    public delegate nmGrid.nmGridCtl nmEventHandlerQueryFilterGrid(object sender);

    /// <summary>
    /// Delegate for the 'NeedGridFirstColRefresh' event
    /// </summary>
    public delegate bool nmEventHandlerNeedGridFirstColRefresh(object sender);

    /// <summary>
    /// Delegate for the 'ProtocolChanged' event
    /// </summary>
    public delegate void nmEventHandlerProtocolChanged(object sender, nmProjInfo.nmProtocolPointCln e);

    /// <summary>
    /// Delegate for the 'GetGridProtocolString' event
    /// </summary>
    public delegate string nmEventHandlerGetGridProtocolString(object sender);

    /// <summary>
    /// Delegate for the 'GridScroll' event
    /// </summary>
    public delegate void nmEventHandlerGridScroll(object sender, int iTopRowIndex, int iLeftColIndex);

    /// <summary>
    /// Delegate for the 'ChangeRowOnPaste' event
    /// </summary>
    public delegate void nmEventHandlerGridProtocolChangeRowOnPaste(object sender, int iRowSelStart, int iRowSelEnd);

    /// <summary>
    /// Delegate for the 'AfterPaste' event
    /// </summary>
    public delegate void nmEventHandlerGridProtocolAfterPaste(object sender, int iRowStart, int iRowEnd);

    /// <summary>
    /// Delegate for the 'OnAddPointsToInitialGrid' event
    /// </summary>
    public delegate void nmEventHandlerOnAddPointsToInitialGrid(object sender, int iRowSelStart, int iRowSelEnd);

    /// <summary>
    /// Delegate for the 'GridSplit' event
    /// </summary>
    public delegate void nmEventHandlerGridSplit(object sender, object grdLeft, object grdRight);

    /// <summary>
    /// Delegate for the 'RedrawRow' event
    /// </summary>
    public delegate bool nmEventHandlerGridProtocolRedrawRow(object sender, nmGridCtl grdColorReset, int iRowIndex, int iLeft, int iRight, ref nmRowCheckRetValInfo status, ref Color foreColor, ref Color backColor);

    /// <summary>
    /// Delegate for the 'CurrentCallIndexChanged' event
    /// </summary>
    public delegate void CurrentCallIndexChangedEventHandler(object sender, int callIndex);
}
