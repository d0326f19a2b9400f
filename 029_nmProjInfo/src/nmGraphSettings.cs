/*
 * Holds a project's chart settings so they can be copied or serialized as one unit. These include
 * the graph objects, axis selections, log and auto-redraw flags, matrix parameter lists, radar
 * options and manual scale bounds. Serialization goes through nmSerializeHelper in both
 * directions. On reading, this object is also passed as the helper's site, so a failed read of
 * GraphCriteriaZoom or GraphPicture replaces that field with a fresh default. GetCopy builds a
 * separate instance field by field, while ApplyToGraphSettingsOnly pushes only the graph objects
 * into an existing one. InitDefaultRadar sizes the radar list to the task's parameter names and
 * then fills in requirements through SetRadarDefaultParams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Reflection;

using nmShared;

namespace nmProjInfo
{
    /// <summary>
    /// Класс выдержки из проекта с основными параметрами графиков. Используется для
    /// копирования параметров.
    /// </summary>
    [Serializable]
    public class nmGraphSettings : InmSerializeHelperSite, ISerializable
    {
        
        // Это свойство видимо только здесь, потому что объединило свойства графиков 1 , 2, матрицы и критериев,
        // принудительно устанавливая их DataSetType в появляющихся точках построения. По возможности надо избегать.
        public nmGraphDataSetType DataSetType
        {
            // Reads only Graph1, so it reports the shared value only while the other three graphs
            // have not been changed on their own.
            get { return Graph1.DataSetType; }
            set 
            { 
                // The chained assignment gives all four graphs the same value; GraphPicture is not
                // touched.
                Graph1.DataSetType = 
                    Graph2.DataSetType = 
                        this.GraphMatrixZoom.DataSetType = 
                            this.GraphCriteriaZoom.DataSetType = value; 
            }
        }
        
        public GraphType grType;
        
        /// <summary>
        /// Field initializers also run in the deserialization constructor, so every graph object
        /// exists before the helper fills or replaces it.
        /// </summary>
        public nmGraph1 Graph1 = new nmGraph1();
        public nmGraph2 Graph2 = new nmGraph2();
        public nmGraph2 GraphMatrixZoom = new nmGraph2();
        public nmGraph3 GraphCriteriaZoom = new nmGraph3();
        public nmGraph4 GraphPicture = new nmGraph4();

        public int m_iCurXParamSelectedIndex;
        public int m_iCurYParamSelectedIndex;
        public int m_iCurHistXParamsSelectedIndex;

        public bool bXLog;
        public bool bYLog;
        public bool bXYAutoRedraw = true;
        public bool bHistAutoRedraw = true;
        public bool m_bUseFilters;
        public bool bXYParetoRangeOnly;
        public bool bHistPercent;

        /// <summary>
        /// Both matrix arrays may be null; GetCopy keeps null as null and otherwise copies them
        /// into new arrays of the same length.
        /// </summary>
        public object[] m_arrMatrixParamNames;
        public int[] m_arriMatrixParamIndexes;

        public bool use_radar_abs_value;
        public bool use_radar_circle_mode;
        public bool use_radar_inversion;
        public bool show_pareto;

        /// <summary>
        /// Carries NonSerialized, unlike UserRadarParams; InitDefaultRadar rebuilds it when it is
        /// empty or its count no longer matches the task's parameter names.
        /// </summary>
        [NonSerialized()]
        public List<RadarParam> RadarParams = new List<RadarParam>();
        public bool use_radar_area_draw= true;
        public bool show_radar_constraints = true;
        public bool show_radar_values = true;
        public RadarRequirementSource RequirementSource = RadarRequirementSource.not_set;
        public List<RadarParam> UserRadarParams = new List<RadarParam>();

        public bool use_manual_scale;
        /// <summary>
        /// Bounds used together with use_manual_scale; the defaults span 0.5 to 1.5.
        /// </summary>
        public double manual_min = 0.5;
        public double manual_max = 1.5;

        public nmGraphSettings() { }

        /// <summary>
        /// Field initializers have already set the defaults, so any field the helper leaves alone
        /// keeps them.
        /// </summary>
        protected nmGraphSettings(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Deserialize(this, info, context, (InmSerializeHelperSite)this);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A site is passed only when reading, so the hooks below are offered to the helper
            // only on input.
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi)
        {
            // Returns false for every field and does nothing before the operation.
            return false;
        }

        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            // Acts only when a field failed while reading; on writing, or after a successful read,
            // nothing changes.
            if (nmSerializeDirection.Input != enuDirection || e == null)
                return false;

            // Only these two fields are reset to new default objects after a read error; errors on
            // other fields are left as they are here.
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

        /// <summary>
        /// The four graph objects are copied through their Copy helpers; GraphPicture is instead
        /// applied onto the new instance's default object.
        /// </summary>
        public nmGraphSettings GetCopy()
        {
            nmGraphSettings gs = new nmGraphSettings();

            gs.Graph1 = nmGraph1.CopyGraph1(this.Graph1);
            gs.Graph2 = nmGraph2.CopyGraph2(this.Graph2);
            gs.GraphMatrixZoom = nmGraph2.CopyGraph2(this.GraphMatrixZoom);
            gs.GraphCriteriaZoom = nmGraph3.CopyGraph3(this.GraphCriteriaZoom);
            this.GraphPicture.ApplyTo(gs.GraphPicture);

            gs.grType = this.grType;
            gs.m_iCurHistXParamsSelectedIndex = this.m_iCurHistXParamsSelectedIndex;
            gs.m_iCurXParamSelectedIndex = this.m_iCurXParamSelectedIndex;
            gs.m_iCurYParamSelectedIndex = this.m_iCurYParamSelectedIndex;
            gs.bXLog = this.bXLog;
            gs.bYLog = this.bYLog;
            gs.m_bUseFilters = this.m_bUseFilters;
            gs.bXYAutoRedraw = this.bXYAutoRedraw;
            gs.bHistAutoRedraw = this.bHistAutoRedraw;
            gs.bHistPercent = bHistPercent;
            gs.bXYParetoRangeOnly = bXYParetoRangeOnly;


            // A null array stays null in the copy; otherwise the copy gets its own array, so
            // resizing or reassigning its slots does not affect the source.
            if (this.m_arrMatrixParamNames != null)
            {
                gs.m_arrMatrixParamNames = new object[this.m_arrMatrixParamNames.Length];
                this.m_arrMatrixParamNames.CopyTo(gs.m_arrMatrixParamNames, 0);
            }

            if (this.m_arriMatrixParamIndexes != null)
            {
                gs.m_arriMatrixParamIndexes = new int[this.m_arriMatrixParamIndexes.Length];
                this.m_arriMatrixParamIndexes.CopyTo(gs.m_arriMatrixParamIndexes, 0);
            }

            // New lists hold the same elements, so adding to or removing from the copy's lists
            // leaves this instance's lists unchanged.
            gs.RadarParams = new List<RadarParam>(RadarParams);
            gs.use_radar_abs_value = use_radar_abs_value;
            gs.use_radar_area_draw = use_radar_area_draw;
            gs.use_radar_circle_mode = use_radar_circle_mode;
            gs.show_radar_constraints = show_radar_constraints;
            gs.show_radar_values = show_radar_values;
            gs.use_radar_inversion = use_radar_inversion;
            gs.RequirementSource = this.RequirementSource;
            gs.UserRadarParams = new List<RadarParam>(UserRadarParams);
            gs.show_pareto = show_pareto;
            gs.use_manual_scale = use_manual_scale;
            gs.manual_min = manual_min;
            gs.manual_max = manual_max;

            return gs;
        }

        /// <summary>
        /// Copies only the five graph objects; flags, selected indexes, matrix arrays and radar
        /// settings of the destination stay as they were.
        /// </summary>
        public void ApplyToGraphSettingsOnly(nmGraphSettings gsDestination)
        {
            this.Graph1.ApplyTo(gsDestination.Graph1);
            this.Graph2.ApplyTo(gsDestination.Graph2);
            this.GraphMatrixZoom.ApplyTo(gsDestination.GraphMatrixZoom);
            this.GraphCriteriaZoom.ApplyTo(gsDestination.GraphCriteriaZoom);
            this.GraphPicture.ApplyTo(gsDestination.GraphPicture);
        }

        /// <summary>
        /// Walks RadarParams with one running index across three groups in order: first inputs,
        /// then outputs, then the third group. The list must therefore follow that order and hold
        /// at least as many entries as the three groups together, or the indexer throws
        /// ArgumentOutOfRangeException. It returns without changes if ProjInfo or task is null.
        /// </summary>
        public static void SetRadarDefaultParams(nmProjInfoCls ProjInfo, List<RadarParam> RadarParams, nmTaskInfo task)
        {
            if (ProjInfo == null || ReferenceEquals(task, null))
                return;

            int index = 0;
            object[] par = nmProjInfoHelper.GetTaskParams(ProjInfo, task, true, false, false, false);
            nmFileParamInfoCln flsv = nmProjInfoHelper.GetParams(ProjInfo, true, false, true, false, null, false);
            for (int i = 0; i < par.Length; ++i)
            {
                RadarParam rpar = RadarParams[index];
                nmInTaskParamInfo tiparinf = (nmInTaskParamInfo)par[i];
                nmFileParamInfo fpinf = flsv[tiparinf.RefID];
                // A parameter not found in the file parameters is logged and skipped without
                // moving the index. For example, with inputs A, B and C where B is missing, A
                // fills slot 0 and C fills slot 1.
                if (ReferenceEquals(fpinf, null))
                {
                    nmShared.SharedLog.AddToLogAssert(string.Concat( "SetRadarDefaultParams: параметр ID:",tiparinf.RefID.ToString(),
                    " не найден ни в одной модели. Рассинхронизация списков параметров в задаче ",task.Name ," и в настройках проекта."));
                    continue;
                }
                // The requirement is the default value of the matching file parameter; the entry
                // is written back into the list at its slot.
                rpar.dRequirement = fpinf.defaultValue;
                RadarParams[index] = rpar;
                index++;
            }

            par = nmProjInfoHelper.GetTaskParams(ProjInfo, task, false, true, false, false);
            for (int i = 0; i < par.Length; ++i)
            {
                RadarParam rpar = RadarParams[index];
                nmFileParamInfo fpinf = flsv[((nmOutTaskParamInfo)par[i]).RefID];
                if (ReferenceEquals(fpinf, null))
                {
                    nmShared.SharedLog.AddToLogAssert(string.Concat( "SetRadarDefaultParams: параметр ID:",((nmOutTaskParamInfo)par[i]).RefID.ToString(),
                    " не найден ни в одной модели. Рассинхронизация списков параметров в задаче ",task.Name ," и в настройках проекта."));
                    continue;
                }

                rpar.dRequirement = fpinf.defaultValue;
                RadarParams[index] = rpar;
                index++;
            }
            

            // Entries of the third group get no lookup; their requirement is simply cleared to
            // null.
            par = nmProjInfoHelper.GetTaskParams(ProjInfo, task, false, false, true, false);
            for (int i = 0; i < par.Length; ++i)
            {
                RadarParam rpar = RadarParams[index];

                rpar.dRequirement = null;
                RadarParams[index] = rpar;
                index++;
            }


        }

        public void InitDefaultRadar(nmProjInfoCls ProjInfo, nmTaskInfo nmti)
        {
            object[] arnTmp = nmProjGridHelper.GetParamNames(ProjInfo, true, true, true, nmti);
            // If no names come back, the current list is kept unchanged and passed on as it is.
            if (arnTmp != null)
            {
                // The list is rebuilt only when it is null, empty or a different size; for
                // example, 6 names against 5 entries rebuilds it, while 5 against 5 keeps the
                // existing entries and their names.
                if (RadarParams == null || RadarParams.Count == 0 || arnTmp.Length != RadarParams.Count)
                {
                    List<RadarParam> lstradars = new List<RadarParam>();
                    for (int i = 0; i < arnTmp.Length; i++)
                    {
                        RadarParam rp = new RadarParam();
                        rp.Name = (string)arnTmp[i];
                        rp.index = i;
                        rp.dRequirement = null;
                        lstradars.Add(rp);
                    }
                    RadarParams = lstradars;
                }
            }

            // Runs whether or not the list was rebuilt, overwriting each requirement, and then
            // marks the requirements as coming from default values.
            SetRadarDefaultParams(ProjInfo, RadarParams, nmti);
            RequirementSource = RadarRequirementSource.default_value;
        }
    }
}
