/*
 * Holds nested types and static state for the main form: grid cell styles, a single model whose
 * byte encoding goes through Utils.License, logging fields, mode enums, and settings classes that
 * persist page state as XML. PageSettings owns a name-keyed map of track states and a
 * VertexDiagramsSettings. Its Save writes a Tracks element and then lets VertexDiagrams append its
 * own element under the same parent, and Load reads them back in that order. Both Load methods
 * start with Clear, so anything absent from the XML ends at default values rather than at values
 * left over from before. The small classes and delegates at the end only bundle columns,
 * algorithms and values.
 */
using CalraTo;
using iosoLog;
using nmGraphs;
using nmMUISupport = nmMUI.nmMUISupport;
using nmParamStudies;
using nmProjInfo;
using nmProjSettings;
using nmRegMUIConst;
using nmSharedConst;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using static SelteRex.Utils;
using static CalraTo.SelteRexModel;
using static SelteRex.frmMain;
using Axis = System.Windows.Forms.DataVisualization.Charting.Axis;
using Legend = System.Windows.Forms.DataVisualization.Charting.Legend;
using Series = System.Windows.Forms.DataVisualization.Charting.Series;
using SeriesChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        #region DataGridViewCellstyles

        /// <summary>
        /// These are static, so each style is created once with default settings and shared by
        /// every frmMain instance. There are Checked and Unchecked pairs for In, Out and Syn
        /// parameter columns, plus two styles for approximation output.
        /// </summary>
        public static DataGridViewCellStyle DataGridViewCellStyle_ParamIn_Checked = new DataGridViewCellStyle();
        public static DataGridViewCellStyle DataGridViewCellStyle_ParamIn_Unchecked = new DataGridViewCellStyle();
        public static DataGridViewCellStyle DataGridViewCellStyle_ParamOut_Checked = new DataGridViewCellStyle();
        public static DataGridViewCellStyle DataGridViewCellStyle_ParamOut_Unchecked = new DataGridViewCellStyle();
        public static DataGridViewCellStyle DataGridViewCellStyle_ParamSyn_Checked = new DataGridViewCellStyle();
        public static DataGridViewCellStyle DataGridViewCellStyle_ParamSyn_Unchecked = new DataGridViewCellStyle();
        public static DataGridViewCellStyle DataGridViewCellStyle_ParamOutApproximation = new DataGridViewCellStyle();
        public static DataGridViewCellStyle DataGridViewCellStyle_ParamOutApproximation2 = new DataGridViewCellStyle();

        #endregion // DataGridViewCellstyles

        /// <summary>
        /// One model is created at type initialisation and shared by every form instance. The
        /// subclass changes only how it encodes and decodes bytes.
        /// </summary>
        private static SelteRexModel2 _model = new();

        /// <summary>
        /// Wraps an existing grid column. Name reads and writes the wrapped column's Name, not this
        /// object's own. ToString returns the wrapped column's header text, so a control that lists
        /// these objects by ToString shows header text.
        /// </summary>
        public class iosoDataGridViewColumn : DataGridViewColumn
        {
            public DataGridViewColumn BaseColumn = new DataGridViewColumn();
            public iosoDataGridViewColumn(DataGridViewColumn col)
            {
                // The default column from the field initializer is always replaced here, since
                // this is the only constructor.
                BaseColumn = col;
            }
            public string Name { get { return this.BaseColumn.Name; } set { this.BaseColumn.Name = value; } }
            public override string? ToString()
            {
                return this.BaseColumn.HeaderText;
            }
        }

        /// <summary>
        /// Concrete model whose Encode and Decode hand the byte arrays to Utils.License. Encode
        /// passes two true flags whose effect is defined there.
        /// </summary>
        public class SelteRexModel2 : SelteRexModel
        {
            public override byte[] Encode(byte[] arr)
            {
                return Utils.License.Encode(arr, true, true);
            }

            public override byte[] Decode(byte[] arr)
            {
                return Utils.License.Decode(arr);
            }

            public SelteRexModel2() : base()
            {
            }
        }

        public static bool DebugMode = false;
        private static bool _logIsInited = false;
        /// <summary>
        /// Created during type initialisation with a fixed file name. Because it is static, every
        /// form writes to this same log object.
        /// </summary>
        private static nmLog _log = new nmLog("IOSO_Log_Approximator.txt", true, true);
        private static StringBuilder _logCache = new();
        private static object _log_lock_object = new();

        private static bool AssertsToLog = true;
        /// <summary>
        /// Aliases share numeric values: BaseDataFillered and bdcFilterChanged are both 1
        /// (NoPrepare), and bdcDataChanged is 2 (ForcePrepare). A switch or comparison therefore
        /// cannot tell an alias from its target.
        /// </summary>
        private enum UpdateGuiOnBaseDataChangedModes { NoRedraw = 0, NoPrepare = 1, ForcePrepare = 2, BaseDataFillered = NoPrepare, bdcFilterChanged = NoPrepare, bdcDataChanged = ForcePrepare }
        /// <summary>
        /// Value 0 covers Repproximate, Interpolate, InputParamChanged and rociInOn. Value 1 covers
        /// Recalculate and OutParamChanged. Value 2 covers Redraw, rociInOff and Default.
        /// </summary>
        private enum ReinterpolateOnColHeaderCheckedChangedModes { Repproximate = 0, Recalculate = 1, Redraw = 2, Interpolate = Repproximate, InputParamChanged = Repproximate, rociInOn = Repproximate, OutParamChanged = Recalculate, rociInOff = Redraw, Default = Redraw }
        /// <summary>
        /// New and NoCalc are both 0, the same as None.
        /// </summary>
        private enum RebuildModelModes { None = 0, Exe = 1, Amdl = 2, New = None, NoCalc = None }
        /// <summary>
        /// A yes/no test applied to a single grid column.
        /// </summary>
        private delegate bool CheckParamColIs(DataGridViewColumn col);
        private static string CalcErrorTag = "Error";
        /// <summary>
        /// Read once from nmDynamicObject.EndOfLine at type initialisation.
        /// </summary>
        private static readonly string EOL = nmDynamicObject.EndOfLine;
        /// <summary>
        /// VisibleAndLimitMarked equals VisibleAndErrLimited (2), and UnvisibleAndNotLimitMarked
        /// equals All (0).
        /// </summary>
        private enum RowCollectVisibilityModes { All = 0, VisibleOnly = 1, VisibleAndErrLimited = 2, VisibleAndLimitMarked = VisibleAndErrLimited, UnvisibleAndNotLimitMarked = All }

        #region Settings

        /// <summary>
        /// Holds the vertex-diagram filter list and two display flags. A null Filter means no
        /// filter list is held.
        /// </summary>
        private class VertexDiagramsSettings
        {
            public nmFilter? Filter = null;
            public bool UseFilters = false;
            public bool UseGradient = false;
            /// <summary>
            /// Returns the object to the state of a new instance; Load calls this first.
            /// </summary>
            public void Clear()
            {
                Filter = null;
                UseFilters = UseGradient = false;
            }

            public void Save(XmlNode xmlNodeParent, bool saveGuiSettingsOnly)
            {
                XmlNode nodeVertexDiagrams = xmlNodeParent.AppendNode("VertexDiagrams");
                nodeVertexDiagrams.AppendAttribute("UseFilters", UseFilters ? "true" : "false");
                nodeVertexDiagrams.AppendAttribute("UseGradient", UseGradient ? "true" : "false");
                // Filters are written only in a full save and only when a filter list exists. A
                // GUI-only save writes just the two flags.
                if (!saveGuiSettingsOnly && Filter != null && Filter.m_FilterSettings != null)
                {
                    XmlNode nodeFilters = nodeVertexDiagrams.AppendNode("Filters");
                    foreach (nmFilterParamSetting filterItem in Filter.m_FilterSettings)
                    {
                        XmlNode nodeFilter = nodeFilters.AppendNode("Filter");
                        nodeFilter.AppendAttribute("RefID", filterItem.RefID.ToString());
                        // A bound is written only when it is enabled. On load, a missing attribute
                        // therefore means that bound is off.
                        if (filterItem.bLimitLower)
                        {
                            nodeFilter.AppendAttribute(csPointCustomProp_ExtremumType_Min, filterItem.dLimitLower.ToString());
                        }
                        if (filterItem.bLimitUpper)
                        {
                            nodeFilter.AppendAttribute(csPointCustomProp_ExtremumType_Max, filterItem.dLimitUpper.ToString());
                        }
                    }
                }
            }

            public void Load(XmlNode xmlNodeParent)
            {
                // Clearing first means a null or missing node leaves defaults, not the previous
                // settings.
                Clear();
                if (xmlNodeParent == null)
                {
                    return;
                }
                XmlNode nodeVertexDiagrams = xmlNodeParent.SelectSingleNode("VertexDiagrams");
                if (nodeVertexDiagrams == null)
                {
                    return;
                }
                // The defaults passed here are the values Clear just set, which are false.
                this.UseFilters = nodeVertexDiagrams.GetAtributeBool("UseFilters", this.UseFilters);
                this.UseGradient = nodeVertexDiagrams.GetAtributeBool("UseGradient", this.UseGradient);
                XmlNode nodeFilters = nodeVertexDiagrams.SelectSingleNode("Filters");
                if (nodeFilters != null)
                {
                    var xnl_Filter = nodeFilters.SelectNodes("Filter");
                    if (xnl_Filter != null)
                    {
                        // A Filter object is created whenever a Filters element exists, even one
                        // with no Filter children. That case gives an empty setting list rather
                        // than null.
                        Filter = new();
                        // These two options are set on every load and are not written by Save.
                        Filter.m_FilterSettings.IgnoreAbnormal = true;
                        Filter.m_FilterSettings.UseObjectivePrecision = false;
                        foreach (XmlNode xnFilter in xnl_Filter)
                        {
                            try
                            {
                                nmFilterParamSetting item = new();
                                // A missing RefID becomes 0.
                                item.RefID = (uint)xnFilter.GetAttributeInt("RefID", 0);
                                double d;
                                // NaN marks a missing Min. For example, Min="2.5" gives
                                // bLimitLower true and dLimitLower 2.5, while no Min gives
                                // bLimitLower false and leaves dLimitLower unchanged. Max is
                                // handled the same way below.
                                if (item.bLimitLower = !double.IsNaN(d = xnFilter.GetAttributeDouble(csPointCustomProp_ExtremumType_Min, double.NaN)))
                                {
                                    item.dLimitLower = d;
                                }
                                if (item.bLimitUpper = !double.IsNaN(d = xnFilter.GetAttributeDouble(csPointCustomProp_ExtremumType_Max, double.NaN)))
                                {
                                    item.dLimitUpper = d;
                                }
                                // If anything for one element throws, only that element is skipped
                                // and the rest are still read.
                                Filter.m_FilterSettings.Add(item);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-page state made of named track values plus vertex-diagram settings, saved to and
        /// loaded from XML.
        /// </summary>
        private class PageSettings
        {
            /// <summary>
            /// One track's numeric value and its checked flag.
            /// </summary>
            public class TrackState
            {
                public double Value;
                public bool Checked;
                public TrackState()
                {
                }
                public TrackState(double value, bool isChecked)
                {
                    this.Value = value;
                    this.Checked = isChecked;
                }
            }

            public void Clear()
            {
                TracksValues.Clear();
                VertexDiagrams.Clear();
            }

            /// <summary>
            /// Keyed by track name.
            /// </summary>
            public Dictionary<string, TrackState> TracksValues = new();
            public VertexDiagramsSettings VertexDiagrams = new();

            /// <summary>
            /// Tracks are always written; saveGuiSettingsOnly only affects the vertex-diagram
            /// filters. The VertexDiagrams element is appended beside Tracks under the same parent,
            /// which is where Load looks for it.
            /// </summary>
            public void Save(XmlNode xmlNodeParent, bool saveGuiSettingsOnly)
            {
                var nodeTracks = xmlNodeParent.AppendNode("Tracks");
                foreach (var parameter in this.TracksValues)
                {
                    var node = nodeTracks.AppendNode("Track");
                    node.AppendAttribute("Name", parameter.Key);
                    node.AppendAttribute("Value", parameter.Value.Value.ToString());
                    node.AppendAttribute("Checked", parameter.Value.Checked ? "true" : "false");
                }
                VertexDiagrams.Save(xmlNodeParent, saveGuiSettingsOnly);
            }

            public void Load(XmlNode xmlNodeParent)
            {
                Clear();
                if (xmlNodeParent == null)
                {
                    return;
                }
                XmlNode nodeTracks = xmlNodeParent.SelectSingleNode("Tracks");
                if (nodeTracks == null)
                {
                    // Returning here skips VertexDiagrams.Load. Without a Tracks element, the
                    // vertex-diagram settings stay cleared even if the XML has them.
                    return;
                }
                var xnlTracks = nodeTracks.SelectNodes("Track");
                if (xnlTracks != null)
                {
                    foreach (XmlNode xnTrack in xnlTracks)
                    {
                        try
                        {
                            // A missing Value gives NaN and a missing Checked gives false.
                            // Dictionary.Add throws on a repeated name, and the catch then drops
                            // that track, so the first track with a given name is kept.
                            this.TracksValues.Add(xnTrack.GetAttribute("Name", null),
                                                  new PageSettings.TrackState(xnTrack.GetAttributeDouble("Value", double.NaN), xnTrack.GetAtributeBool("Checked", false)));
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                VertexDiagrams.Load(xmlNodeParent);
            }
        }

        #endregion // Settings

        #region Privates

        /// <summary>
        /// Pairs a grid column with the algorithm attached to it.
        /// </summary>
        private class InterpolateItemAlgData
        {
            public DataGridViewColumn Col;
            public SelteRexModel.Algorithms.IAlgorithm Alg;
            public InterpolateItemAlgData(DataGridViewColumn col, SelteRexModel.Algorithms.IAlgorithm alg)
            {
                this.Col = col;
                this.Alg = alg;
            }
        }

        /// <summary>
        /// One array of values together with its CallIndex.
        /// </summary>
        private class DataArrayPoint
        {
            public int CallIndex = 0;
            public double[] Values;
        }

        /// <summary>
        /// A bundle of optional objects; every field defaults to null or false.
        /// </summary>
        private class AlgPropertiesOnApplyObject
        {
            public iosoCheckCtl? ctl = null;
            public SelteRexModel.Algorithms.Algorithm? alg = null;
            public iosoAgentModelManagerInfo? manager = null;
            public nmDynamicObject? dynObj = null;
            public bool Default = false;
        }

        #endregion // Privates

        #region WinForms-specific things

        /// <summary>
        /// Matches a method that returns an Exception and takes an optional throwIfException flag,
        /// false by default.
        /// </summary>
        private delegate Exception DrawInterpolatedDataDelegate(bool selectedOnly, bool throwIfException = false);
        private delegate void FillApprColDelegate(int selectedParamColIndex, List<double[]> data, List<double[]> data2, SelteRexModel.Algorithms.IAlgorithm alg, List<int> selectedOutParamColIndexes, DataGridView grid);
        private delegate List<int> SelectedOutParamColIndexesDelegate();
        private delegate double IdwSRadDefaultDelegate();

        #endregion
    }
}
