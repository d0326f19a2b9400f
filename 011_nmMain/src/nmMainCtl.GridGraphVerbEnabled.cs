/*
 * Gives the main control its project events, decides which grid, graph and toolbar commands are
 * available, handles navigation-panel clicks and starts the approximator process. Each
 * DoVerbEnabled... predicate reads m_ProjInfo's current grid or graph and returns false when that
 * object is missing. A navigation click flows from nmNvgPnlCtl1_ButtonClick into
 * nmNvgPnlButtonPress. That method sets the detail view state and stores the approximator
 * arguments in iosoApproximationModelClient.CurrentCommandLineArguments, and RunApproximizer later
 * reads them. Both handlers save the static nmProjInfoCls.IgnoreDirty flag, set it to true and
 * restore it afterwards, and each uses a bool field to mark that it is running.
 */
using System;
using nmProjInfo;
using System.Windows.Forms;
using System.ComponentModel;
using nmDetail;
using nmNvgPnl;
using nmSharedConst;
using nmShared;
using nmMUI;
using nmWinControls;
using System.Diagnostics;

namespace nmMain
{
    public partial class nmMainCtl : UserControl
    {
        //--------------------------------------------------------------------
        //-=Events=-
        //--------------------------------------------------------------------
        event System.EventHandler hProjInfoChanged;
        
        /// <summary>
        /// Public face of hProjInfoChanged. Subscriptions go straight to the private delegate, and
        /// FireProjInfoChanged raises it unless a project open is in progress or the application is
        /// exiting.
        /// </summary>
        [
        Category("Action"),
        Description("Событие происходит, когда объект ProjInfo заменён на новый")
        ]
        public event System.EventHandler ProjInfoChanged
        {
            add
            {
                hProjInfoChanged += value;
            }
            remove
            {
                hProjInfoChanged -= value;
            }
        }

        /// <summary>
        /// Private delegate behind ProjViewChanged, read only by FireProjViewChanged; a null value
        /// means nobody has subscribed.
        /// </summary>
        event System.EventHandler hProjViewChanged;

        [
        Category("Action"),
        Description("Событие происходит, когда изменилось состояние ProjInfo, сопрямой видимый элким визуализации")
        ]
        public event System.EventHandler ProjViewChanged
        {
            add
            {
                hProjViewChanged += value;
            }
            remove
            {
                hProjViewChanged -= value;
            }
        }

        /// <summary>
        /// Raised only through RaiseOnControlMessage, with this control as sender plus a message
        /// code and an optional argument.
        /// </summary>
        [
          Category("Action"), Description("Событие nmMainCtl, об исполнении какого - нибудь действия. ")
        ]
        public event OnControlMessageEvent OnControlMessage;
        /// <summary>
        /// Does nothing once the application is exiting. Otherwise it passes the handler list to
        /// MTDelegate.Invoke with the arguments (this, code, arg), and logs any exception from a
        /// handler instead of letting it reach the caller.
        /// </summary>
        protected virtual void RaiseOnControlMessage(iosoControlMessage code, object arg = null)
        {
            if (iosoExternalManagement.IsApplicationExiting) //2104
                return;
            try
            {
                if (OnControlMessage != null)
                    MTDelegate.Invoke(OnControlMessage, new object[] { this, code, arg }); 
            }
            catch (Exception Ex)
            {
                // arg is optional and may be null, so it becomes the text "null" for the log line
                // instead of calling ToString on a null reference.
                string argStr = arg == null ? "null" : arg.ToString();
                AddToLog(String.Format("RaiseOnControlMessage (code: {0}; arg: {1})", code, argStr), Ex, true);
            }
        }
        //--------------------------------------------------------------------

        #region Verb methods
        #region temporary functions Query_...       
        protected bool DoVerbEnabledGridSortAsc()
        {
            // Returns false when there is no project or no current grid. The current grid is cast
            // to nmGridCtl, so a current grid of another type throws InvalidCastException here.
            // The flags come from the enclosing protocol control when there is one, otherwise from
            // the grid itself. Then the Sort bit must be set, ColCount must not be negative and
            // RowCount must be at least 2.
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                // Looks two levels up the control tree for a protocol control. If g.Parent is
                // null, a NullReferenceException is thrown; if the grandparent is some other
                // control, an InvalidCastException is thrown. The empty catch absorbs both and
                // leaves grdProtocol null, and a null grandparent also casts to null, so every
                // such case falls back to the grid's own flags.
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            // When the grid sits inside a protocol control, that control's flags replace the
            // grid's own flags completely; the two sets are never combined.
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            // Each verb tests its own bit of nmFlagsOfUserOperationsEnabled. A clear bit disables the
            // verb whatever the grid's size.
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Sort) == 0)
                return false;

            // Only a negative ColCount disables the verb, so a grid with zero columns passes this
            // test. RowCount must exceed 1: a grid with RowCount 1 gives false, and one with
            // RowCount 2 gives true.
            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return true;
        }

        /// <summary>
        /// Same test as DoVerbEnabledGridSortAsc, including the same Sort bit, so ascending and
        /// descending sort are always enabled or disabled together.
        /// </summary>
        protected bool DoVerbEnabledGridSortDesc()
        {
            if (m_ProjInfo == null) return false;
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Sort) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return true;
        }

        /// <summary>
        /// Uses the same lookup as the sort verbs but tests the Move bit, and it also requires
        /// vertical header orientation.
        /// </summary>
        protected bool DoVerbEnabledGridMoveLeft()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Move) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            // All earlier checks can pass and the result is still false when HeaderOrientation is
            // anything other than gridHeaderOrientationVert. For example, a grid with the Move bit
            // set and RowCount 5 but a non-vertical header orientation reports false.
            return (g.HeaderOrientation == nmGridHeaderOrientation.gridHeaderOrientationVert);
        }

        /// <summary>
        /// Identical to DoVerbEnabledGridMoveLeft, so both move directions always share one enabled
        /// state.
        /// </summary>
        protected bool DoVerbEnabledGridMoveRight()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Move) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return (g.HeaderOrientation == nmGridHeaderOrientation.gridHeaderOrientationVert);
        }

        /// <summary>
        /// Needs the Resize bit, ColCount not negative and RowCount at least 2. Header orientation
        /// is not checked.
        /// </summary>
        protected bool DoVerbEnabledGridWidthLess()
        {
            if (m_ProjInfo == null) return false;
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Resize) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return true;
        }

        /// <summary>
        /// Same conditions as DoVerbEnabledGridWidthLess, so both width verbs are enabled or
        /// disabled together.
        /// </summary>
        protected bool DoVerbEnabledGridWidthMore()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Resize) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return true;
        }

        /// <summary>
        /// Row height verbs are governed by the same Resize bit as the column width verbs, so
        /// clearing that one bit disables all four.
        /// </summary>
        protected bool DoVerbEnabledGridHeightLess()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Resize) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return true;
        }

        /// <summary>
        /// Same conditions as DoVerbEnabledGridHeightLess.
        /// </summary>
        protected bool DoVerbEnabledGridHeightMore()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Resize) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return true;
        }

        /// <summary>
        /// Also governed by the Resize bit. Unlike the width and height verbs, it additionally
        /// requires vertical header orientation.
        /// </summary>
        protected bool DoVerbEnabledGridRazryadLess()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Resize) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            // Checked last, after the flag and size tests, so a grid that is not vertical is
            // rejected even when Resize is allowed and it has rows.
            if (g.HeaderOrientation != nmGridHeaderOrientation.gridHeaderOrientationVert) return false;
            return true;
        }

        /// <summary>
        /// Same conditions as DoVerbEnabledGridRazryadLess.
        /// </summary>
        protected bool DoVerbEnabledGridRazryadMore()
        { 
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Resize) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            if (g.HeaderOrientation != nmGridHeaderOrientation.gridHeaderOrientationVert) return false;
            return true;
        }
        #endregion temporary functions


        #region GridVerbs

        /// <summary>
        /// Public predicate gated by the Columns bit. It needs ColCount not negative, RowCount at
        /// least 2 and vertical header orientation.
        /// </summary>
        public bool DoVerbEnabledFormatColumnFormat()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Columns) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return (g.HeaderOrientation == nmGridHeaderOrientation.gridHeaderOrientationVert);
        }

        /// <summary>
        /// Gated by the Resize bit, not the Columns bit, and it ignores header orientation. Column
        /// auto-width can therefore be enabled on a grid where DoVerbEnabledFormatColumnFormat
        /// returns false.
        /// </summary>
        public bool DoVerbEnabledFormatColumnAutoWidth()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Resize) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return true;
        }

        /// <summary>
        /// Gated by the Hide bit. It needs RowCount at least 2 and vertical header orientation.
        /// </summary>
        public bool DoVerbEnabledFormatColumnHide()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Hide) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return (g.HeaderOrientation == nmGridHeaderOrientation.gridHeaderOrientationVert);
        }

        /// <summary>
        /// Only the Orientation bit matters here. No row, column or orientation checks follow, so
        /// an empty grid can still have its orientation switched. The grid cast and parent lookup
        /// still run, because the flags come from them.
        /// </summary>
        public bool DoVerbEnabledFormatOrientationSwitch()
        {
            if (m_ProjInfo == null) return false;
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Orientation) == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Shares the Hide bit and every other condition with DoVerbEnabledFormatColumnHide, so
        /// hiding and unhiding are always offered together.
        /// </summary>
        public bool DoVerbEnabledFormatColumnUnhide()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            //временная функции
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }
            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Hide) == 0)
                return false;

            if (g.ColCount < 0) return false;
            if (g.RowCount <= 1) return false;
            return (g.HeaderOrientation == nmGridHeaderOrientation.gridHeaderOrientationVert);
        }

        /// <summary>
        /// Unlike the format verbs, this first requires ProjExists and IsRunning false. It tests
        /// ColCount before looking up the flags. There is no RowCount or orientation condition, so
        /// insertion stays available when RowCount is 0 or 1 as long as the Insert bit is set.
        /// </summary>
        protected bool DoVerbEnabledGridInsertRow()
        {
            if (!ProjExists || IsRunning) return false;
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            if (g.ColCount < 0) return false;
            nmGridProtocol.nmGridProtocolCtl grdProtocol = null;
            try
            {
                grdProtocol = (nmGridProtocol.nmGridProtocolCtl)g.Parent.Parent;
            }
            catch
            {
            }

            // Resolved the same way as in the other grid verbs: the protocol control's flags when
            // found, otherwise the grid's.
            int FlagsOfUserOperationsEnabled;
            if (grdProtocol != null)
            {
                FlagsOfUserOperationsEnabled = grdProtocol.FlagsOfUserOperationsEnabled; //Запрещено для грида порядка расчета
            }
            else
            {
                FlagsOfUserOperationsEnabled = g.FlagsOfUserOperationsEnabled;
            }


            if ((FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Insert) == 0)
                return false;

            return true;
        }
        #endregion GridVerbs

        #region GraphVerbs

        /// <summary>
        /// Enabled only when the graph reports ZoomInIsEnabled and AutoSize is off; while AutoSize
        /// is on, both zoom predicates return false.
        /// </summary>
        protected bool DoVerbEnabledGraphZoomLess()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGraph == null) return false;
            nmGraphs.nmGraphCtl g = (nmGraphs.nmGraphCtl)m_ProjInfo.oCurrentGraph;
            return g.ZoomInIsEnabled && !g.AutoSize;
        }

        /// <summary>
        /// Mirror of DoVerbEnabledGraphZoomLess, using ZoomOutIsEnabled instead.
        /// </summary>
        protected bool DoVerbEnabledGraphZoomMore()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGraph == null) return false;
            nmGraphs.nmGraphCtl g = (nmGraphs.nmGraphCtl)m_ProjInfo.oCurrentGraph;
            return g.ZoomOutIsEnabled && !g.AutoSize;
        }

        /// <summary>
        /// Besides returning availability, this keeps the zoom-reset toolbar button's checked state
        /// equal to the graph's AutoSize. With no current graph, the button is unchecked. With no
        /// project at all, it returns before touching the button, which keeps its previous checked
        /// state.
        /// </summary>
        protected bool DoVerbEnabledGraphZoomReset()
        {
            if (m_ProjInfo == null) return false;
            if (m_ProjInfo.oCurrentGraph == null)
            {
                btrBtnZoomReset.Checked = false;
                return false;
            }
            // Any current graph makes the verb available; AutoSize only decides whether the button
            // shows as checked.
            nmGraphs.nmGraphCtl g = (nmGraphs.nmGraphCtl)m_ProjInfo.oCurrentGraph;
            btrBtnZoomReset.Checked = g.AutoSize;
            return true;
        }

        /// <summary>
        /// Enabled only when the graph's CurDrawType is grtSection, grtSectionXY or grtDTO; every
        /// other draw type gives false.
        /// </summary>
        protected bool DoVerbEnabledGraphProp()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGraph == null) return false;
            nmGraphs.nmGraphCtl g = (nmGraphs.nmGraphCtl)m_ProjInfo.oCurrentGraph;
            return (g.CurDrawType == GraphType.grtSection || GraphType.grtSectionXY == g.CurDrawType || GraphType.grtDTO == g.CurDrawType);
        }

        /// <summary>
        /// Needs only a project and a current graph; the graph's type and state are not examined.
        /// </summary>
        protected bool DoVerbEnabledGraphXY()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGraph == null) return false;
            return true;
        }

        /// <summary>
        /// Same rule as DoVerbEnabledGraphXY.
        /// </summary>
        protected bool DoVerbEnabledGraphRadar()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGraph == null) return false;
            return true;
        }

        /// <summary>
        /// Same rule as DoVerbEnabledGraphXY.
        /// </summary>
        protected bool DoVerbEnabledGraphHist()
        {
            if (m_ProjInfo == null) return false; 
            if (m_ProjInfo.oCurrentGraph == null) return false;
            return true;
        }

        /// <summary>
        /// Needs the detail control to be in the GraphCriteria navigation state as well as having a
        /// current graph. nmNvgPnlButtonPress sets that state through CurrentNvgStatus.
        /// </summary>
        protected bool DoVerbEnabledGraphCriteria()
        {
            if (m_ProjInfo == null) return false; 
            if (nmDetailCtl1.CurrentNvgStatus != nmNvgState.GraphCriteria) return false;
            if (m_ProjInfo.oCurrentGraph == null) return false;
            return true;
        }

        /// <summary>
        /// Same rule as DoVerbEnabledGraphXY.
        /// </summary>
        protected bool DoVerbEnabledGraphMatrix()
        {
            if (m_ProjInfo == null) return false;
            if (m_ProjInfo.oCurrentGraph == null) return false;
            return true;
        }

        /// <summary>
        /// Same rule as DoVerbEnabledGraphXY.
        /// </summary>
        protected bool DoVerbEnabledGraphPicture()
        {
            if (m_ProjInfo == null) return false;
            if (m_ProjInfo.oCurrentGraph == null) return false;
            return true;
        }
        #endregion GraphVerbs

        #region ToolBarVerbs
        /// <summary>
        /// Passes the decision to the protocol control two levels above the current grid. Any
        /// exception gives false through the fall-through return: the grid has no such ancestor,
        /// the ancestor is another control type, or the delegated call itself throws.
        /// </summary>
        protected bool DoVerbEnabledAddInitPnt()
        {
            if (!ProjExists || IsRunning) return false;
            if (m_ProjInfo.oCurrentGrid == null) return false;
            nmGrid.nmGridCtl grd = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
            try
            {
                return ((nmGridProtocol.nmGridProtocolCtl)(grd.Parent.Parent)).DoVerbEnabledAddInitPnt();
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// A current grid takes priority over a current graph. When a grid exists, only its own
        /// Filters bit counts, read directly from the grid and not from any protocol control.
        /// Without a grid, having a current graph is enough.
        /// </summary>
        protected bool DoVerbEnabledShowFilters()
        {
            if (!ProjExists) return false;
            if (m_ProjInfo.oCurrentGrid != null)
            {
                nmGrid.nmGridCtl g = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
                return ((g.FlagsOfUserOperationsEnabled & (int)nmShared.nmFlagsOfUserOperationsEnabled.Filters) != 0);
            }
            else
                if (m_ProjInfo.oCurrentGraph != null)
                    return true;
                else return false;
        }

        /// <summary>
        /// Always available, whatever the project state.
        /// </summary>
        protected bool DoVerbEnabledGraphHelp()
        {
            return true;
        }
        #endregion ToolBarVerbs

        #region Grid copy/cut/paste utils
        /// <summary>
        /// Accepts any column as long as a project is loaded and the column info is not null.
        /// </summary>
        private bool IsGridColumnPasteEnabled(nmGridColumnInfo colInfo)
        {
            if (m_ProjInfo == null) return false; 
            if (colInfo == null) return false;
            return true;
        }

        /// <summary>
        /// Walks the visible column range of the current selection. Each visible index is mapped to
        /// its ColumnArr index, and the check fails on the first column that is refused. A mapped
        /// index below zero is skipped rather than refused. For example, if the selection covers
        /// visible columns 2 to 4 and column 3 maps to -1, only columns 2 and 4 are checked.
        /// </summary>
        private bool IsGridSelectedColumnsPasteEnabled(nmGrid.nmGridCtl grd)
        {
            if (grd.ColCount <= 0) return false;
            nmGridSelectionRect r = grd.GridSelectionRect();
            for (int vcol = r.ColSelStart; vcol <= r.ColSelEnd; vcol++)
            {
                int arrCol = grd.ArrFromVisibleColIndex(vcol);
                if (arrCol >= 0 && !IsGridColumnPasteEnabled(grd.ColumnArr[arrCol])) return false;
            }
            return true;
        }

        /// <summary>
        /// Same acceptance rule as IsGridColumnPasteEnabled.
        /// </summary>
        protected bool IsGridColumnCutEnabled(nmGridColumnInfo colInfo)
        {
            if (m_ProjInfo == null) return false; 
            if (colInfo == null) return false;
            return true;
        }

        /// <summary>
        /// Like IsGridSelectedColumnsPasteEnabled, but it also refuses when RowCount is 1 or less.
        /// Paste has no row requirement; cut needs at least 2 rows.
        /// </summary>
        protected bool IsGridSelectedColumnsCutEnabled(nmGrid.nmGridCtl grd)
        {
            if (grd.ColCount <= 0) return false;
            if (grd.RowCount <= 1) return false;
            nmGridSelectionRect r = grd.GridSelectionRect();
            for (int vcol = r.ColSelStart; vcol <= r.ColSelEnd; vcol++)
            {
                int arrCol = grd.ArrFromVisibleColIndex(vcol);
                if (arrCol >= 0 && !IsGridColumnCutEnabled(grd.ColumnArr[arrCol])) return false;
            }
            return true;
        }
        #endregion
        #endregion

        //--------------------------------------------------------------------
        #region -=EventHandlers=-
        private void nmNvgPnlCtl1_ButtonClick(nmSharedConst.nmNvgState buttonIndex)
        {
            // The lock on Notifications is taken before any other work and released in the outer
            // finally, so a rejected locked-button click still unlocks. Inside, redraw of the
            // detail control is suspended and IgnoreDirty is forced on, and both are restored
            // after the two guarded blocks.
            System.Diagnostics.Trace.WriteLine("nmNvgPnlCtl1_ButtonClick: " + buttonIndex.ToString());
            AddToLog("nmNvgPnlCtl1_ButtonClick begin");


            if (m_ProjInfo != null)
            {
                // The unlock in the outer finally carries the same null check, so a click made
                // with no project open neither locks nor unlocks.
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Notifications);
            }

            try // finally unlock  nmProjInfoLockType.Notifications 
            {
                // The navigation panel should never pass on clicks of locked buttons. If one
                // arrives anyway, it is logged as an assertion and ignored without any state
                // change.
                if (nmNvgPnlCtl1.isButtonLocked(buttonIndex))
                {
                    AddToLogAssert("nmNvgPnlCtl1_ButtonClick: сюда не должны прихоить клики заблокированных кнопок. Обработка отменена.");
                    return;
                }
                // Marks that a button click is being handled. The flag is cleared once the main
                // block has finished, whether that block succeeded or logged an exception.
                _nmNvgPnlCtl1_ButtonClick = true;
                // The previous IgnoreDirty value is restored after the focus refresh. That line is
                // reached because both preceding try blocks catch every exception.
                bool oldIgnoreDirty = nmProjInfoCls.IgnoreDirty; //получить прежнее состояние
                nmProjInfoCls.IgnoreDirty = true;
                nmDetailCtl1.SetRedraw(false);
                try
                {
                    // The machine-learning button does not switch the view or clear the current
                    // grid or graph. It runs the approximator with the stored arguments emptied,
                    // so RunApproximizer builds a command of just the quoted project path. The
                    // finally then restores the saved arguments whether or not the launch failed.
                    if (buttonIndex == nmSharedConst.nmNvgState.nmnsMachineLearning)
                    {
                        string saveArgs = nmProjInfo.iosoApproximationModelClient.CurrentCommandLineArguments;
                        try
                        {
                            nmProjInfo.iosoApproximationModelClient.CurrentCommandLineArguments = "";
                            RunApproximizer();
                        }
                        catch (Exception Ex)
                        {
                            AddToLog("nmNvgPnlCtl1_ButtonClick. RunApproximizer", Ex, true);
                        }
                        finally
                        {
                            nmProjInfo.iosoApproximationModelClient.CurrentCommandLineArguments = saveArgs;
                        }
                    }
                    else
                    {
                        if (m_ProjInfo != null)
                        {
                            // Both current objects are cleared before switching views, so the grid
                            // and graph predicates above report false until the new view assigns
                            // them again.
                            m_ProjInfo.oCurrentGraph = null;
                            m_ProjInfo.oCurrentGrid = null;
                        }

                        this.nmNvgPnlButtonPress(buttonIndex);
                        // The status bar is hidden for parametric and single-call navigation
                        // states and shown for all others.
                        if (nmSharedConst.nmNvgStateExtensions.IsParametric(buttonIndex) || nmSharedConst.nmNvgStateExtensions.IsSingleCall(buttonIndex))
                        {
                            sbrStatusBar.Visible = false;
                        }
                        else
                        {
                            sbrStatusBar.Visible = true;
                        }
                    }

                }
                catch (Exception Ex)
                {

                    AddToLog("ERROR: nmNvgPnlCtl1_ButtonClick", Ex, true);
                }
                finally
                {
                    AddToLog("nmNvgPnlCtl1_ButtonClick finally 1");
                }
                _nmNvgPnlCtl1_ButtonClick = false;
                try//защита от сбоя
                {
                    // Kept in its own try so that a failure here is logged without skipping the
                    // re-enabling of redraw and the IgnoreDirty restore that follow.
                    m_ProjInfo_OnCurrentFocusCtrlSwitchSafe();
                }
                catch (Exception Ex)
                {
                    AddToLog("ERROR: nmNvgPnlCtl1_ButtonClick, m_ProjInfo_OnCurrentFocusCtrlSwitchSafe", Ex, true);
                }
                finally
                {
                    AddToLog("nmNvgPnlCtl1_ButtonClick finally 2");
                }

                nmDetailCtl1.SetRedraw(true);
                nmProjInfoCls.IgnoreDirty = oldIgnoreDirty;//восстановить прежнее состояние
            }
            finally
            {
                if (m_ProjInfo != null)
                {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Notifications);
                }
                AddToLog("nmNvgPnlCtl1_ButtonClick end");
            }
        }
        #endregion

        //--------------------------------------------------------------------

        #region Event invoking
        #region ProjViewChanged
        protected void FireProjInfoChanged()
        {
            // Suppressed while a project open is in progress or the application is exiting.
            // Handler exceptions are logged instead of propagated.
            if (m_bDoVerbProjOpen) return;
            if (iosoExternalManagement.IsApplicationExiting) //2104
                return;
            if (hProjInfoChanged != null)
            {
                try
                {
                    MTDelegate.Invoke(hProjInfoChanged, new object[] { this, System.EventArgs.Empty });
                }
                catch (Exception Ex)
                {
                    nmProjInfoCls.AddToLog("nmMainCtl.FireProjViewChanged", Ex, true);
                }
            }
        }

        protected void FireProjViewChanged()
        {
            // Suppressed while _FireProjViewChanged_Locked is set or the application is exiting;
            // otherwise it behaves like FireProjInfoChanged.
            if (_FireProjViewChanged_Locked) return;
            if (iosoExternalManagement.IsApplicationExiting) //2104
                return;
            if (hProjViewChanged != null)
            {
                try
                {
                    MTDelegate.Invoke(hProjViewChanged, new object[] { this, System.EventArgs.Empty });
                }
                catch (Exception Ex)
                {
                    nmProjInfoCls.AddToLog("nmMainCtl.FireProjViewChanged", Ex, true);
                }
            }
        }
        #endregion ProjViewChanged
        #endregion Event invoking
        #region public methods
        public void nmNvgPnlButtonPress(nmSharedConst.nmNvgState nmnsBtnIndex)
        {
            // Guards against re-entry: a nested call made while a press is already being processed
            // returns at once. The flag is cleared in the finally, so early returns and exceptions
            // also reset it.
            if (_nmNvgPnlButtonPress) return; //если так то дальше как - то есть проблема. 
            
            
            AddToLog("nmNvgPnlButtonPress begin");
            _nmNvgPnlButtonPress = true;
            bool oldIgnoreDirty = nmProjInfoCls.IgnoreDirty; //получить прежнее состояние
            nmProjInfoCls.IgnoreDirty = true;
            try //finally ... end AddToLog("nmNvgPnlButtonPress end") ...
            {
                // Every state except model parameters needs SaveIfProjPathNotExists to succeed. If
                // it fails, the panel selection is set to nmnsNull and then back to model
                // parameters, and the method returns; the finally still restores IgnoreDirty.
                if(nmnsBtnIndex != nmSharedConst.nmNvgState.nmnsModelParams && 
                    !SaveIfProjPathNotExists())
                {
                    //вернём предыдущее состояние кнопки навигации.
                    nmNvgPnlCtl1.SetSelectedID(nmSharedConst.nmNvgState.nmnsNull);
                    nmNvgPnlCtl1.SetSelectedID(nmSharedConst.nmNvgState.nmnsModelParams);
                    return;
                }

                // The detail control's state is set before the toolbar is reset, and
                // DoVerbEnabledGraphCriteria reads this value.
                nmDetailCtl1.CurrentNvgStatus = nmnsBtnIndex;
                if (nmSharedConst.nmNvgState.nmnsModelParams == nmnsBtnIndex)
                {
                    //это обойдём только после того, как введём вход по паролю
                    SetProjSettingsPasswordProtected(nmNvgPnlCtl1.isButtonLocked(nmnsBtnIndex)); 
                }
                nmNvgPnlCtl1.SetSelectedID(nmnsBtnIndex);
                nmSharedConst.nmNvgState idx = nmnsBtnIndex; //1
                // The second toolbar is visible only for a loaded project of Module exchange type,
                // and only on the model-parameters page.
                ToolBar2Visible = m_ProjInfo != null && (m_ProjInfo.Type == nmProjInfo.nmProjDataExchangeType.Module) && nmSharedConst.nmNvgState.nmnsModelParams == idx;
                ResetToolBarButtonsEnable();


                // Picks the approximator argument from the navigation state, always as "-"
                // followed by an argument name. Progress and GraphMatrix use the projparam
                // argument, GraphPicture and GraphCriteria use projtask, and unlisted states use
                // projfull. Cost, print setting, print preview and machine learning leave the
                // current arguments unchanged.
                switch (nmnsBtnIndex)
                {
                    case nmNvgState.nmnsProgress:
                    case nmNvgState.GraphMatrix:
                        nmProjInfo.iosoApproximationModelClient.CurrentCommandLineArguments =
                            "-" + nmProjInfo.iosoApproximationModelClient.CommandLineArgument_iosoprojparam;
                        break;
                    case nmNvgState.GraphPicture:
                    case nmNvgState.GraphCriteria:
                        nmProjInfo.iosoApproximationModelClient.CurrentCommandLineArguments =
                            "-" + nmProjInfo.iosoApproximationModelClient.CommandLineArgument_iosoprojtask;
                        break;
                    case nmNvgState.nmnsCostOrDisp:
                        break;
                    case nmNvgState.nmnsPrintSetting:
                        break ;

                    case nmNvgState.nmnsPrintPreview:
                        break;

                    case nmNvgState.nmnsMachineLearning:
                       
                        break;

                    default:
                        nmProjInfo.iosoApproximationModelClient.CurrentCommandLineArguments =
                            "-" + nmProjInfo.iosoApproximationModelClient.CommandLineArgument_iosoprojfull;
                        break;

                    
                }
                // Raised only after the state, toolbar and arguments are all updated. An exception
                // earlier in the block skips it, because the catch below only logs.
                FireProjViewChanged();
                
            }
            catch (Exception Ex)
            {
                // Exceptions are logged and not rethrown, so callers such as
                // nmNvgPnlCtl1_ButtonClick continue normally.
                AddToLog("nmNvgPnlButtonPress", Ex, true);
            }
            finally
            {

                nmProjInfo.nmProjInfoCls.IgnoreDirty = oldIgnoreDirty;//восстановить прежнее состояние
                _nmNvgPnlButtonPress = false;
                AddToLog("nmNvgPnlButtonPress end");
            }
        }

        /// <summary>
        /// Passes the call on to m_Core with no checks of its own.
        /// </summary>
        public void CheckDataExpired()
        {
            m_Core.CheckDataExpired();
        }

        /// <summary>
        /// Run approximizer (downloader-approximator)
        /// </summary>
        /// <param name="commandLineArguments">Command arguments for approximizer</param>
        /// <param name="wait">Control return from function flag</param>
        public void RunApproximizer(string commandLineArguments = null,  bool wait = false, nmSharedConst.SimpleCallBack callback = null)
        {
            // When the static dirty mask has NeedReload or NeedSave set, the user is asked first.
            // Yes saves and then launches, No launches without saving, and Cancel aborts the
            // launch; any other dialog result also launches. With no project loaded, no question
            // is asked.
            if (m_ProjInfo != null)
            {
                if (((int)(nmProjInfo.nmProjInfoCls.Dirty & nmProjInfo.nmProjDirtyMask.NeedReload) != 0) || ((int)(nmProjInfo.nmProjInfoCls.Dirty & nmProjInfo.nmProjDirtyMask.NeedSave) != 0))
                {
                    switch (dlgQuestion.ShowDialog(this,
                        nmMUI.nmMUISupport.nmMain_dlgQuestion_SaveBeforeApproximator_Text,
                        nmMUI.nmMUISupport.nmMain_dlgQuestion_SaveBeforeApproximator_LaunchApproximation_Text,
                        nmMUI.nmMUISupport.nmMain_dlgQuestion_SaveBeforeApproximator_Save_Text,
                        nmMUI.nmMUISupport.nmMain_dlgQuestion_SaveBeforeApproximator_DontSave_Text, true))
                    {
                        case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            ProjSave(false, false);
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }
            }

            // Explicit arguments are used exactly as given. Otherwise, with a project, the stored
            // arguments are followed by the quoted project file path: stored arguments "-x" and
            // path a.prj give -x "a.prj". With no project the command is empty. A null or empty
            // commandLineArguments both count as not given.
            string cmd = string.IsNullOrEmpty(commandLineArguments) ? 
                (m_ProjInfo == null ? "" : string.Format("{0} \"{1}\"", nmProjInfo.iosoApproximationModelClient.CurrentCommandLineArguments, ProjInfo.ProjFilePath)) : 
                commandLineArguments;
            // 2009/04/21 Аргумент вызова перестал быть имененм файла, 
            // И приехал еше более громоздкий вызов приближалки. 
            try
            {
                // With wait set, the process runs through the waiting dialog with a normal window
                // and the callback. Without it, Process.Start returns immediately and the callback
                // is never used.
                if (wait)
                {
                    nmProjInfo.dlgWating.RunProcess(this, nmMUISupport.nmMain_dlgWating_RunApproximizer_Caption, 
                        nmMUISupport.nmMain_dlgWating_RunApproximizer_Message, nmProjInfo.iosoApproximationModelClient.ApproximatorExeFile, 
                        nmProjInfo.iosoApproximationModelClient.ApproximatorFolder, 
                        cmd, 
                        System.Diagnostics.ProcessWindowStyle.Normal, 
                        callback, -1);
                }
                else
                {
                    System.Diagnostics.Process.Start(nmProjInfo.iosoApproximationModelClient.ApproximatorExeFile, cmd);
                }
            }
            catch (Exception Ex)
            {
                // A failure to start is not rethrown; it is shown to the user with the
                // approximator executable path appended to the message.
                nmWinControls.nmMessageBox.ShowError(Ex.Message + "\r\n" + nmProjInfo.iosoApproximationModelClient.ApproximatorExeFile);
            }
        }

        #endregion

    }
}
