/*
 * Holds the settings for several graphs: five graph objects, selected parameter indexes, boolean
 * options, matrix parameter arrays and radar options. It is serialized through nmSerializeHelper.
 * When deserializing, the instance itself is passed as the helper site, so AfterOperation can
 * replace GraphCriteriaZoom or GraphPicture with new instances if reading them fails. GetCopy
 * builds an independent settings object, while ApplyToGraphSettingsOnly transfers only the five
 * graph objects. InitDefaultRadar makes RadarParams match the current parameter names when needed,
 * then calls SetRadarDefaultParams, which fills each entry's requirement by its position in the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using nmShared;

namespace nmProjInfo
{
    [Serializable()]
    public class nmGraphSettings : InmSerializeHelperSite, ISerializable
    {
        public nmGraph1 Graph1 = new nmGraph1();
        public nmGraph2 Graph2 = new nmGraph2();
        public nmGraph2 GraphMatrixZoom = new nmGraph2();
        public nmGraph3 GraphCriteriaZoom = new nmGraph3();
        public nmGraph4 GraphPicture = new nmGraph4();
        public GraphType grType;
        public int m_iCurXParamSelectedIndex;
        public int m_iCurYParamSelectedIndex;
        public int m_iCurHistXParamsSelectedIndex;
        public bool bXLog;
        public bool bYLog;
        public bool m_bUseFilters;
        public bool bXYAutoRedraw = true;
        public bool bXYParetoRangeOnly;
        public bool bHistAutoRedraw = true;
        public bool bHistPercent;
        /// <summary>
        /// GetCopy gives the copy its own array; a null array stays null in the copy. The same
        /// holds for m_arriMatrixParamIndexes.
        /// </summary>
        public object[] m_arrMatrixParamNames;
        public int[] m_arriMatrixParamIndexes;
        [NonSerialized()]
        public System.Collections.Generic.List<RadarParam> RadarParams = new System.Collections.Generic.List<RadarParam>();
        //radar
        public bool use_radar_abs_value;
        public bool use_radar_area_draw = true;
        public bool use_radar_circle_mode;
        public bool show_radar_constraints = true;
        public bool show_radar_values = true;
        public bool use_radar_inversion;
        public RadarRequirementSource RequirementSource = RadarRequirementSource.not_set;
        public System.Collections.Generic.List<RadarParam> UserRadarParams = new System.Collections.Generic.List<RadarParam>();



        public bool show_pareto;
        public bool use_manual_scale;
        public double manual_min = 0.5;
        public double manual_max = 1.5;
        public nmGraphSettings()
        { }

        /// <summary>
        /// Field initializers run before the helper is called, so any field the helper does not
        /// restore keeps its initial value. Passing this as the site directs the per-field
        /// callbacks to the InmSerializeHelperSite members below.
        /// </summary>
        protected nmGraphSettings(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Deserialize(this, info, context,this);
        }

        #region ISerializable Members

        void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context)
        {
            // No site is passed here, so on serialization the callbacks below are not given to the
            // helper.
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        #endregion

        #region InmSerializeHelperSite Members

        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi)
        {
            return false;
        }

        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
        {
            // Only failed reads are handled. Serializing, or a read that succeeded (e is null),
            // leaves the field as the helper set it.
            if (enuDirection != nmSerializeDirection.Deserialize)
                return false;
            if (e == null)
                return false;
            // If reading GraphCriteriaZoom or GraphPicture failed, the field gets a new default
            // instance. A failure on any other field is left unchanged.
            switch (fi.Name)
            {
                case "GraphCriteriaZoom":
                    GraphCriteriaZoom = new nmGraph3();
                    break;
                case "GraphPicture":
                    GraphPicture = new nmGraph4();
                    break;
            }
            return false;
        }

        #endregion

        public nmGraphDataSetType DataSetType
        {
            get { return Graph1.DataSetType; }
            // Writes the value into every graph except GraphPicture. The getter reads only Graph1,
            // so it matches the others only while no graph's DataSetType is changed directly.
            set
            {
                nmGraphDataSetType enuDataSetType;
                
                GraphMatrixZoom.DataSetType = GraphCriteriaZoom.DataSetType = value;
                Graph2.DataSetType = enuDataSetType = value;
                Graph1.DataSetType = enuDataSetType;
                
            }
        }
        /// <summary>
        /// Graphs, arrays and lists in the copy are new objects, so adding or removing list items
        /// in the copy does not touch this instance. The new lists hold the same elements as the
        /// originals.
        /// </summary>
        public nmGraphSettings GetCopy()
        {
            nmGraphSettings gs = new nmGraphSettings();
            gs.Graph1 = nmGraph1.CopyGraph1(this.Graph1);
            gs.Graph2 = nmGraph2.CopyGraph2(Graph2);
            gs.GraphMatrixZoom = nmGraph2.CopyGraph2(GraphMatrixZoom);
            gs.GraphCriteriaZoom = nmGraph3.CopyGraph3(GraphCriteriaZoom);
            // GraphPicture has no static copy call here. Instead, this instance's settings are
            // applied onto the copy's freshly created nmGraph4.
            this.GraphPicture.ApplyTo(gs.GraphPicture);
            gs.grType = this.grType      ;
            gs.m_iCurHistXParamsSelectedIndex = this.m_iCurHistXParamsSelectedIndex;
            gs.m_iCurXParamSelectedIndex = this.m_iCurXParamSelectedIndex;
            gs.m_iCurYParamSelectedIndex = this.m_iCurYParamSelectedIndex;
            gs.bXLog = this.bXLog;
            gs.bYLog = this.bYLog;
            gs.m_bUseFilters = this.m_bUseFilters;
            gs.bXYAutoRedraw = this.bXYAutoRedraw;
            gs.bHistAutoRedraw = bHistAutoRedraw;
            gs.bHistPercent = bHistPercent;
            gs.bXYParetoRangeOnly = bXYParetoRangeOnly;
            if (m_arrMatrixParamNames != null)
            {
                gs.m_arrMatrixParamNames = new object[m_arrMatrixParamNames.Length];
                m_arrMatrixParamNames.CopyTo(gs.m_arrMatrixParamNames, 0);
            }
            if (m_arriMatrixParamIndexes != null)
            {
                gs.m_arriMatrixParamIndexes = new int[m_arriMatrixParamIndexes.Length];
                m_arriMatrixParamIndexes.CopyTo(gs.m_arriMatrixParamIndexes, 0);
            }
            gs.RadarParams = new System.Collections.Generic.List<RadarParam>(this.RadarParams);
            gs.use_radar_abs_value = use_radar_abs_value;
            gs.use_radar_area_draw = use_radar_area_draw;
            gs.use_radar_circle_mode = use_radar_circle_mode;
            gs.show_radar_constraints = show_radar_constraints;
            gs.show_radar_values = show_radar_values;
            gs.use_radar_inversion = use_radar_inversion;
            gs.RequirementSource = RequirementSource;
            gs.UserRadarParams = new System.Collections.Generic.List<RadarParam>(UserRadarParams);
            gs.show_pareto = show_pareto;
            gs.use_manual_scale = use_manual_scale;
            gs.manual_min = manual_min;
            gs.manual_max = manual_max;
            return gs;
        }
        /// <summary>
        /// Only the five graph objects are transferred. gsDestination keeps its own grType,
        /// selected indexes, flags, matrix arrays and radar settings.
        /// </summary>
        public void ApplyToGraphSettingsOnly(nmGraphSettings gsDestination)
        {
            Graph1.ApplyTo(gsDestination.Graph1);
            Graph2.ApplyTo(gsDestination.Graph2);
            this.GraphMatrixZoom.ApplyTo(gsDestination.GraphMatrixZoom);
            this.GraphCriteriaZoom.ApplyTo(gsDestination.GraphCriteriaZoom);
            this.GraphPicture.ApplyTo(gsDestination.GraphPicture);
        }
        /// <summary>
        /// Fills dRequirement in RadarParams by position, using one running index i across three
        /// parameter groups. The list must already hold an entry for every parameter in that order,
        /// or the List indexer throws ArgumentOutOfRangeException. Example: with 3 in-task, 2
        /// out-task and 1 third-group parameter, entries 0 to 2 and 3 to 4 get property default
        /// values, and entry 5 is set to null.
        /// </summary>
        public static void SetRadarDefaultParams(nmProjInfoCls ProjInfo, System.Collections.Generic.List<RadarParam> RadarParams,nmTaskInfo task)
        {
            if (ProjInfo == null)
                return; 

            bool bRadarBase = true;
            // Without a task, the project's first task supplies the parameters (so Tasks must not
            // be empty), and the third group is left untouched because bRadarBase is false.
            if (task == null)
            {
                bRadarBase = false;
                task = ProjInfo.Tasks[0];
            }
            // First group: entries are cast to nmInTaskParamInfo, and each takes the defaultValue
            // of the property whose RefID matches.
            object[] objsParams = nmProjInfoHelper.GetTaskParams(ProjInfo, task, true, false, false, false);
            nmFileParamInfoCln ModifierProperties = nmProjInfoHelper.GetParams(ProjInfo, true, false, true, false, null, false);
            int i = 0;
            nmInTaskParamInfo nmitpi;
            nmFileParamInfo nmfpi; 
            RadarParam rp;
            for (int ii = 0; ii < objsParams.Length; ii++)
            {
                // Reading the entry, changing it and writing it back keeps the change even if
                // RadarParam is a value type.
                rp = RadarParams[i];
                nmitpi = (nmInTaskParamInfo)objsParams[ii];
                nmfpi = ModifierProperties[nmitpi.RefID];
                
                rp.dRequirement = nmfpi.defaultValue;

                RadarParams[i] = rp;
                i++;
            }

            // Second group: entries are cast to nmOutTaskParamInfo. Their slots continue from
            // where the first group ended.
            objsParams = nmProjInfoHelper.GetTaskParams(ProjInfo, task, false, true, false, false);

            for (int ii = 0; ii < objsParams.Length; ii++)
            {
                rp = RadarParams[i];

                nmOutTaskParamInfo nmotpi = (nmOutTaskParamInfo)objsParams[ii];
                nmfpi = ModifierProperties[nmotpi.RefID];
                // Entries with no matching property do not use up a slot, so the next entry is
                // written at the same i.
                if (nmfpi == null)
                    continue;
                rp.dRequirement = nmfpi.defaultValue;
                RadarParams[i] = rp;
                i++;
            }
            if (!bRadarBase)
                return;
            // Third group, only when a task was given: the requirement is cleared to null rather
            // than taken from a property.
            objsParams = nmProjInfoHelper.GetTaskParams(ProjInfo, task, false, false, true, false);
            for (int ii = 0; ii < objsParams.Length; ii++)
            {
                rp = RadarParams[i];

                rp.dRequirement = null;

                RadarParams[i] = rp;
                i++;
            }
        }
        
        /// <summary>
        /// After this call, RadarParams has one entry per current parameter name, its requirements
        /// are filled, and RequirementSource says they come from default values.
        /// </summary>
        public void InitDefaultRadar(nmProjInfoCls ProjInfo,nmTaskInfo nmti)
        {

            object[] names = nmProjGridHelper.GetParamNames(ProjInfo, true , true, true,nmti);
            if (names != null)
            {
                // A list that is missing, empty or of a different length from names is replaced. A
                // list of the same length is kept even if its names differ, and its requirements
                // are overwritten below.
                if (RadarParams == null || RadarParams.Count == 0 || names.Length != RadarParams.Count)
                {
                    System.Collections.Generic.List<RadarParam> l = new System.Collections.Generic.List<RadarParam>();
                    RadarParam rp;

                    for (int ii = 0; ii < names.Length; ii++)
                    {
                        rp = new RadarParam();
                        rp.Name = (string)names[ii];
                        // index is the entry's position in names, which is also the slot that
                        // SetRadarDefaultParams writes to for that parameter.
                        rp.index = ii;
                        rp.dRequirement = null;        
                        l.Add(rp);
                    }
                    this.RadarParams = l;
                }
            }
            // Runs even when names is null; in that case RadarParams is used as it stood.
            SetRadarDefaultParams(ProjInfo, this.RadarParams, nmti);
            RequirementSource = RadarRequirementSource.default_value;
        }
   
    }
}
