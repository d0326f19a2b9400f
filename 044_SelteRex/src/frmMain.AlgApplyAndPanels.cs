/*
 * Handles two kinds of edits for interpolation algorithms and also manages the form's panel
 * layout. The property dialog and the RBF controls write new settings into an algorithm and push a
 * matching instance into every entry of _model.AlgorithmList. They then re-run
 * InterpolateInternal, refresh track min/max when it returns values, and redraw through
 * GraphTracksUpdate. Helpers count the track controls in pnlTracks, pick the chart filling mode,
 * and build a protocol from the current grid ordered by call index. The docking helpers show or
 * hide a panel and keep exactly one visible neighbour on DockStyle.Fill, with splitters between
 * the others.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Windows.Forms.DataVisualization.Charting;

using nmParamStudies;
using iosoLog;
using CalraTo;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Setting this flag also refreshes the GUI through UpdateGuiOnBaseDataChanged(false), so
        /// assign the backing field directly when no refresh is wanted.
        /// </summary>
        private bool GraphTrackApprColsVisible
        {
            get
            {
                return _graphTrackApprColsVisible;
            }
            set
            {
                _graphTrackApprColsVisible = value;
                UpdateGuiOnBaseDataChanged(false);
            }
        }

        /// <summary>
        /// Copies the dialog's values from dynObj into alg and gives each model entry an instance
        /// with those settings under alg.Name. It then re-interpolates and redraws.
        /// </summary>
        private void dlgAlgPropertiesOnApply(iosoCheckCtl ctl, SelteRexModel.Algorithms.Algorithm alg, 
            nmProjInfo.iosoAgentModelManagerInfo manager, 
            nmProjInfo.nmDynamicObject dynObj)
        {
            // The properties are flattened to "name=value" lines so they can be compared as one
            // string with what the manager last stored.
            var stValPrew = dynObj.GetAlgProperties("{0}={1}\n");
            var stVal = manager.Properties;
            // Nothing is done when the text is unchanged, unless the Default flag is still set;
            // the first apply after that flag is set always goes through.
            if (stValPrew == stVal && !_algPropertiesOnApplyObject.Default)
                return;

            _algPropertiesOnApplyObject.Default = false;
            manager.Properties = stValPrew;

            // Each branch reads only the keys its own algorithm type uses. A type matching no
            // branch keeps its settings but is still replaced in the model below.
            if (alg is SelteRexModel.Algorithms.Polynomial)
            {
                var algTyped = (SelteRexModel.Algorithms.Polynomial)alg;

                var modesV = dynObj.GetPropertyEnumVals<string>("mode");
                var modV = (dynObj["mode"]).ToString();
                // The mode is stored as the position of the chosen text in the enum value list; if
                // the text is not in the list, IndexOf gives -1 and Mode stays as it was.
                var modSel = modesV.IndexOf(modV);
                if (modSel >= 0)
                    algTyped.Mode = (SelteRexModel.Algorithms.Polynomial.Modes)modSel;
            }
            else if (alg is SelteRexModel.Algorithms.PolynomialFit)
            {
                var algTyped = (SelteRexModel.Algorithms.PolynomialFit)alg;

                // The dialog shows "n" and the algorithm stores M = n + 1; for example, n = 3
                // gives M = 4.
                algTyped.M = Convert.ToInt32(dynObj["n"]) + 1;
            }
            else if (alg is SelteRexModel.Algorithms.Rational)
            {
                var algTyped = (SelteRexModel.Algorithms.Rational)alg;

                algTyped.D = Convert.ToInt32(dynObj["d"]);
            }
            else if (alg is SelteRexModel.Algorithms.RationalFit)
            {
                var algTyped = (SelteRexModel.Algorithms.RationalFit)alg;

                algTyped.M = Convert.ToInt32(dynObj["m"]);
            }
            else if (alg is SelteRexModel.Algorithms.SplineCubic)
            {
                var algTyped = (SelteRexModel.Algorithms.SplineCubic)alg;

                // The comparison ignores case, so "true" or "TRUE" also turns monotone mode on;
                // any other text turns it off.
                algTyped.Monotone = String.Compare(
                    (dynObj["monotone"]).ToString(), "True", true) == 0;
            }
            else if (alg is SelteRexModel.Algorithms.SplineCubicFit)
            {
                var algTyped = (SelteRexModel.Algorithms.SplineCubicFit)alg;

                algTyped.M = Convert.ToInt32(dynObj["m"]);
            }
            else if (alg is SelteRexModel.Algorithms.SplineHermiteFit)
            {
                var algTyped = (SelteRexModel.Algorithms.SplineHermiteFit)alg;

                algTyped.M = Convert.ToInt32(dynObj["m"]);
            }
            else if (alg is SelteRexModel.Algorithms.SplinePenalizedFit)
            {
                var algTyped = (SelteRexModel.Algorithms.SplinePenalizedFit)alg;

                algTyped.M = Convert.ToInt32(dynObj["m"]);
                algTyped.LambdaNS = Convert.ToDouble(dynObj["lambdaNS"]);
            }
            else if (alg is SelteRexModel.Algorithms.ShepardBase)
            {
                var algTyped = (SelteRexModel.Algorithms.ShepardBase)alg;

                algTyped.NQ = Convert.ToInt32(dynObj["nq"]);
                algTyped.NW = Convert.ToInt32(dynObj["nw"]);
            }
            else if (alg is SelteRexModel.Algorithms.NoiseBase)
            {
                var algTyped = (SelteRexModel.Algorithms.NoiseBase)alg;

                algTyped.NQ = Convert.ToInt32(dynObj["nq"]);
                algTyped.NW = Convert.ToInt32(dynObj["nw"]);
            }
            else if (alg is SelteRexModel.Algorithms.IDW)
            {
                var algTyped = (SelteRexModel.Algorithms.IDW)alg;

                algTyped.SRad = Convert.ToDouble(dynObj["sRad"]);
                algTyped.NLayers = Convert.ToInt32(dynObj["nLayers"]);
            }
            else if (alg is SelteRexModel.Algorithms.Rbf)
            {
                var algTyped = (SelteRexModel.Algorithms.Rbf)alg;

                algTyped.RBase = Convert.ToDouble(dynObj["rBase"]);
                algTyped.NLayers = Convert.ToInt32(dynObj["nLayers"]);
                algTyped.LambdaNS = Convert.ToDouble(dynObj["lambdaNS"]);
            }

            // _algRpl is not reset inside the loop, so after the first match it holds the last
            // instance assigned.
            SelteRexModel.Algorithms.Algorithm _algRpl = null;
            for (int i = 0; i < _model.AlgorithmList.Count; i++)
            {
                var a = _model.AlgorithmList[i];

                if (alg is SelteRexModel.Algorithms.Polynomial)
                {
                    var algTyped = (SelteRexModel.Algorithms.Polynomial)alg;
                    var _alg = new SelteRexModel.Algorithms.Polynomial();
                    _alg.Mode = algTyped.Mode;

                    // Each list entry gets its own new instance carrying the same settings as alg,
                    // so the entries do not share state.
                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.PolynomialFit)
                {
                    var algTyped = (SelteRexModel.Algorithms.PolynomialFit)alg;
                    var _alg = new SelteRexModel.Algorithms.PolynomialFit();
                    _alg.M = algTyped.M;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.Rational)
                {
                    var algTyped = (SelteRexModel.Algorithms.Rational)alg;
                    var _alg = new SelteRexModel.Algorithms.Rational();
                    _alg.D = algTyped.D;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.RationalFit)
                {
                    var algTyped = (SelteRexModel.Algorithms.RationalFit)alg;
                    var _alg = new SelteRexModel.Algorithms.RationalFit();
                    _alg.M = algTyped.M;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.SplineCubic)
                {
                    var algTyped = (SelteRexModel.Algorithms.SplineCubic)alg;
                    var _alg = new SelteRexModel.Algorithms.SplineCubic();
                    _alg.Monotone = algTyped.Monotone;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.SplineCubicFit)
                {
                    var algTyped = (SelteRexModel.Algorithms.SplineCubicFit)alg;
                    var _alg = new SelteRexModel.Algorithms.SplineCubicFit();
                    _alg.M = algTyped.M;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.SplineHermiteFit)
                {
                    var algTyped = (SelteRexModel.Algorithms.SplineHermiteFit)alg;
                    var _alg = new SelteRexModel.Algorithms.SplineHermiteFit();
                    _alg.M = algTyped.M;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.SplinePenalizedFit)
                {
                    var algTyped = (SelteRexModel.Algorithms.SplinePenalizedFit)alg;
                    var _alg = new SelteRexModel.Algorithms.SplinePenalizedFit();
                    _alg.M = algTyped.M;
                    _alg.LambdaNS = algTyped.LambdaNS;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.ShepardBase)
                {
                    var algTyped = (SelteRexModel.Algorithms.ShepardBase)alg;
                    // The concrete subclass (linear or quadratic) is rebuilt from the runtime type
                    // of alg, so the variant survives the copy.
                    var _alg = (alg is SelteRexModel.Algorithms.ShepardLinear) 
                        ? new SelteRexModel.Algorithms.ShepardLinear()
                        : (SelteRexModel.Algorithms.ShepardBase)new SelteRexModel.Algorithms.ShepardQuadratic();
                    _alg.NQ = algTyped.NQ;
                    _alg.NW = algTyped.NW;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.NoiseBase)
                {
                    var algTyped = (SelteRexModel.Algorithms.NoiseBase)alg;
                    var _alg = (alg is SelteRexModel.Algorithms.NoiseLinear)
                        ? new SelteRexModel.Algorithms.NoiseLinear()
                        : (SelteRexModel.Algorithms.NoiseBase)new SelteRexModel.Algorithms.NoiseQuadratic();
                    _alg.NQ = algTyped.NQ;
                    _alg.NW = algTyped.NW;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.IDW)
                {
                    var algTyped = (SelteRexModel.Algorithms.IDW)alg;
                    var _alg = new SelteRexModel.Algorithms.IDW();
                    _alg.SRad = algTyped.SRad;
                    _alg.NLayers = algTyped.NLayers;

                    a[alg.Name] = _algRpl = _alg;
                }
                else if (alg is SelteRexModel.Algorithms.Rbf)
                {
                    var algTyped = (SelteRexModel.Algorithms.Rbf)alg;
                    // In Vector mode every entry gets alg itself, and that object keeps its other
                    // settings; other modes get a fresh Rbf with mode, base radius, layers and
                    // lambda copied.
                    var _alg = (SelteRexModel.Algorithms.Rbf.Modes.Vector == algTyped.Mode) ?
                        algTyped :
                        new SelteRexModel.Algorithms.Rbf();
                    if (SelteRexModel.Algorithms.Rbf.Modes.Vector != algTyped.Mode)
                    {
                        _alg.Mode = algTyped.Mode;
                        _alg.RBase = algTyped.RBase;
                        _alg.NLayers = algTyped.NLayers;
                        _alg.LambdaNS = algTyped.LambdaNS;
                    }

                    a[alg.Name] = _algRpl = _alg;
                }

                // The checked state is carried over separately because the new instances are
                // created without it.
                if (null != _algRpl)
                    _algRpl.Checked = alg.Checked;
            }

            // Re-interpolation runs after every entry holds the new algorithm; min/max are
            // refreshed only when it returns values, but the graphs are always redrawn.
            var updVals = InterpolateInternal(true, ctl, false, true);
            if (null != updVals && updVals.Count > 0)
                UpdateTracksMinMax(false);

            GraphTracksUpdate();
        }

        /// <summary>
        /// Applies RBF settings entered in a dedicated control. Only the Linear and Vector modes
        /// have a control; any other mode returns before anything is changed.
        /// </summary>
        private void ApplyAlgRbfProperties(SelteRexModel.Algorithms.Rbf alg, 
            double rBase, int nLayers, double lambdaNS,
            bool useS, double[] s, double k
            )
        {
            var ctl = (alg.Mode == SelteRexModel.Algorithms.Rbf.Modes.Linear)
                ? ctlAlgRbfLinear :
                ((alg.Mode == SelteRexModel.Algorithms.Rbf.Modes.Vector)
                ? ctlAlgRbfVector
                : null);
            if (null == ctl)
                return;

            // The control keeps a reference to the algorithm it edits in its Tag.
            ctl.Tag = alg;

            alg.RBase = rBase;
            alg.NLayers = nLayers;
            alg.LambdaNS = lambdaNS;
            alg.UseS = useS;
            alg.S = s;
            alg.K = k;

            // The control's check box wins: SetAlgChecked runs only when the two states differ.
            if(alg.Checked != ctl.Checked)
                SetAlgChecked(alg, ctl.Checked);

            // As in the dialog path, Vector mode shares one instance across all entries, while
            // other modes give each entry a copy from CreateCopy.
            foreach(var a in _model.AlgorithmList)
                a[alg.Name] = (SelteRexModel.Algorithms.Rbf.Modes.Vector == alg.Mode) ?
                    alg :
                    (SelteRexModel.Algorithms.Algorithm)alg.CreateCopy();

            var updVals = InterpolateInternal(true, ctl, false, true);
            if (updVals.Count > 0)
                UpdateTracksMinMax(false);

            GraphTracksUpdate();
        }

        /// <summary>
        /// Returns how many enabled track controls are unchecked.
        /// </summary>
        private int CountUncheckedTracks()
        {
            int checkedCount, uncheckedCount;
            CountTracks(out checkedCount, out uncheckedCount);

            return uncheckedCount;
        }
        /// <summary>
        /// Returns the number of all lornetroTrackCtl children of pnlTracks, disabled ones
        /// included. The out counts cover enabled controls only, so their sum can be less than the
        /// return value.
        /// </summary>
        private int CountTracks(out int tracksCheckedCount, out int tracksUncheckedCount)
        {
            var count = 0;
            tracksCheckedCount = 0;
            tracksUncheckedCount = 0;
            lornetroTrackCtl ctl = null;
            foreach(Control c in pnlTracks.Controls)
                if (c is lornetroTrackCtl)
                {
                    ctl = (lornetroTrackCtl)c;
                    ++count;
                    if(ctl.Enabled)
                    {
                        if (ctl.Checked)
                            ++tracksCheckedCount;
                        else
                            ++tracksUncheckedCount;
                    }
                }

            return count;
        }

        private void ResetXStepsEnabled(bool defaultInit = true)
        {
            int checkedCount, uncheckedCount;
            CountTracks(out checkedCount, out uncheckedCount);
            // X steps are turned off only while chart mode is enabled and one of these holds:
            // exactly one unchecked track, exactly one input parameter column, or a data show type
            // other than the first.
            var deactXSteps = (1 == uncheckedCount || 1 == GetInParamColsCount(true, false) || 
                cmbApprDataShowType.SelectedIndex != 0) && ChartModeEnabled;
            // Outside default-settings loading and file loading, a state that keeps X steps forces
            // RangeCombined onto both ChartMode and the selected chart's interpolation line style.
            if(!_LoadDefaultGUISettings_called && !_loadingDataFromFile && !deactXSteps && lornetroChartCtl.ChartFillingModes.RangeCombined != ChartMode)
                chartUnion.Selected.Settings.InterpolationLineStyle = ChartMode =
                    lornetroChartCtl.ChartFillingModes.RangeCombined;

            // With defaultInit, ChartMode is set again from the X-steps control and overrides the
            // line above. The line style set above is left as it is.
            if(defaultInit)
                ChartMode = isNudXStepsEnabled() ? lornetroChartCtl.ChartFillingModes.RangeSplit : lornetroChartCtl.ChartFillingModes.RangeCombined;
        }

        /// <summary>
        /// The shorter overloads all end at the grid version with the filters set to true. Only
        /// withApprCols can be chosen from the outside.
        /// </summary>
        private nmProjInfo.nmProtocolPointCln GetProtocol()
        {
            return GetProtocol(true);
        }
        private nmProjInfo.nmProtocolPointCln GetProtocol(bool withApprCols)
        {
            return GetProtocol(true, true, true, withApprCols);
        }
        /// <summary>
        /// The input and output columns come from CollectColumns on CurrentGrid; the four flags
        /// choose which kinds of columns it includes.
        /// </summary>
        private nmProjInfo.nmProtocolPointCln GetProtocol(bool useUnchecked, bool useUnvisible, bool useOut, bool withApprCols)
        {
            List<DataGridViewColumn> inCols, outCols;
            CollectColumns(CurrentGrid,
                useUnchecked, useUnvisible, true, useOut, withApprCols,
                out inCols, out outCols);

            return GetProtocol(inCols, outCols);
        }
        private nmProjInfo.nmProtocolPointCln GetProtocol(List<DataGridViewColumn> inCols, List<DataGridViewColumn> outCols)
        {
            return GetProtocol(CurrentGrid, inCols, outCols);
        }
        /// <summary>
        /// Builds the protocol in call order rather than display order: each row goes to slot
        /// RowCallIndex - 1. A row at call index 3 therefore lands at position 2, even if the grid
        /// has been sorted.
        /// </summary>
        private nmProjInfo.nmProtocolPointCln GetProtocol(DataGridView grid, List<DataGridViewColumn> inCols, List<DataGridViewColumn> outCols)
        {
            try
            {
                // The array is sized by the row count, so call indices are expected to run from 1
                // to the number of rows. A larger index throws, and a repeated one overwrites a
                // slot and leaves another null.
                var protocolRes = new nmProjInfo.nmProtocolPoint[grid.Rows.Count];
                var protocolResCln = new nmProjInfo.nmProtocolPointCln();
                foreach (DataGridViewRow dgr in grid.Rows)
                {
                    var protocolPoint = RowToProtocolPoint(dgr, inCols, outCols);
                    // A row that cannot be converted, or that has a call index below 1, makes the
                    // whole result null rather than a partial protocol.
                    if (null == protocolPoint)
                        return null;

                    int routIndex = RowCallIndex(dgr) - 1;
                    if (routIndex < 0)
                        return null;

                    protocolRes[routIndex] = protocolPoint;
                }

                protocolResCln.AddRange(protocolRes);

                return protocolResCln;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Shows or hides a docked panel and moves the Fill role so the remaining visible panels
        /// still fill the parent. The higher-index neighbour is tried before the lower one.
        /// </summary>
        private void DokingCtlResetVisible(Control ctl, bool visible)
        {
            ctl.Visible = visible;

            if (visible)
            {//force ctl - Fill or near Fill
                // When a visible Fill panel exists at a higher index, that panel becomes Top with
                // its splitter shown, and ctl takes over Fill.
                var te = GetPrevDockFillFromCtl(ctl);
                if (null == te)
                {
                    // Otherwise ctl becomes Top above a lower-index Fill panel, or it becomes Fill
                    // when no other visible Fill panel exists.
                    te = GetNextDockFillFromCtl(ctl);
                    if (null == te)
                        ctl.Dock = DockStyle.Fill;
                    else
                    {
                        ctl.Dock = DockStyle.Top;
                        GetNextSplitterFromCtl(ctl).Visible = true;
                    }
                }
                else
                {
                    te.Dock = DockStyle.Top;
                    GetNextSplitterFromCtl(te).Visible = true;
                    ctl.Dock = DockStyle.Fill;
                }
            }
            else
            {
                // A hidden Top panel only needs its splitter hidden. A hidden Fill panel hands
                // Fill to the control just past the nearest visible higher-index splitter.
                if (DockStyle.Top == ctl.Dock)
                    GetNextSplitterFromCtl(ctl).Visible = false;
                else
                {
                    var sp = GetPrevVisibleSplitterFromCtl(ctl);
                    if (null != sp)
                    {
                        sp.Visible = false;
                        GetPrevCtlFromSplitter(sp).Dock = DockStyle.Fill;
                    }
                }
            }

            // Track anchors are re-adjusted after every docking change.
            CorrentTracksAnchors_PATCH();
        }
        /// <summary>
        /// The layout rule here is that each panel's splitter sits directly before it in the
        /// parent's Controls (index - 1). The cast throws when that slot holds another kind of
        /// control.
        /// </summary>
        private Splitter GetNextSplitterFromCtl(Control ctl)
        {
            // The lookup is by Name, so the control must have a unique, non-empty name within its
            // parent.
            var ind = ctl.Parent.Controls.IndexOfKey(ctl.Name) - 1;
            var ctlc = ctl.Parent.Controls[ind];
            return (Splitter)ctlc;
        }
        /// <summary>
        /// Scans toward higher indices and returns the first visible splitter, or null when there
        /// is none.
        /// </summary>
        private Splitter GetPrevVisibleSplitterFromCtl(Control ctl)
        {
            var ind = ctl.Parent.Controls.IndexOfKey(ctl.Name);
            for (int i = ind + 1; i < ctl.Parent.Controls.Count; i++)
            {
                var ctlc = ctl.Parent.Controls[i];
                if (ctlc.Visible && ctlc is Splitter)
                    return (Splitter)ctlc;
            }

            return null;
        }
        /// <summary>
        /// Returns the control at the splitter's index + 1, the panel that splitter belongs to.
        /// </summary>
        private Control GetPrevCtlFromSplitter(Splitter splitter)
        {
            var ind = splitter.Parent.Controls.IndexOfKey(splitter.Name);
            ++ind;
            var ctlc = splitter.Parent.Controls[ind];
            return ctlc;
        }
        /// <summary>
        /// Returns the first visible non-splitter at a higher index whose Dock is Fill, or null.
        /// </summary>
        private Control GetPrevDockFillFromCtl(Control ctl)
        {
            var ind = ctl.Parent.Controls.IndexOfKey(ctl.Name);
            for (int i = ind + 1; i < ctl.Parent.Controls.Count; i++)
            {
                var ctlc = ctl.Parent.Controls[i];
                if (ctlc.Visible && !(ctlc is Splitter) && DockStyle.Fill == ctlc.Dock)
                    return ctlc;
            }

            return null;
        }
        /// <summary>
        /// Returns the same kind of control found toward lower indices, or null.
        /// </summary>
        private Control GetNextDockFillFromCtl(Control ctl)
        {
            var ind = ctl.Parent.Controls.IndexOfKey(ctl.Name);
            for (int i = ind - 1; i >= 0; i--)
            {
                var ctlc = ctl.Parent.Controls[i];
                if (ctlc.Visible && !(ctlc is Splitter) && DockStyle.Fill == ctlc.Dock)
                    return ctlc;
            }

            return null;
        }

        /// <summary>
        /// The top panel is shown while any of its three sub-panels is visible and is hidden once
        /// all three are.
        /// </summary>
        private void ResetTopPanelVisible()
        {
            DokingCtlResetVisible(this.pnlTop,
                this.pnlGraphSettings.Visible ||
                this.pnlGraphs.Visible ||
                this.pnlAlgorithms.Visible);
        }
        /// <summary>
        /// Reads and writes the static ActiveProject, so a change here affects every other user of
        /// that property.
        /// </summary>
        private nmProjInfo.nmProjInfoCls IOSOProjInfo
        {
            get
            {
                return nmProjInfo.nmProjInfoCls.ActiveProject;
            }
            set
            {
                nmProjInfo.nmProjInfoCls.ActiveProject = value;
            }
        }

        /// <summary>
        /// Returns null when no project is active instead of failing; otherwise it returns that
        /// project's protocol filter.
        /// </summary>
        private nmProjInfo.nmFilter CurrentFilterNoAssert
        {
            get
            {
                if (null == IOSOProjInfo)
                    return null;

                return IOSOProjInfo.ParamStudioProtocolFilter;
            }
        }
    }
}
