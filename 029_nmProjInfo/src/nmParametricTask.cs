using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Reflection;
using nmShared;
using nmMUI;


namespace nmProjInfo
{

    /// <summary>
    /// A parametric study with its value definitions and its grid, graph, protocol and filter
    /// settings.
    /// </summary>
    [Serializable]
    public partial class nmParametricTask : InmSerializeHelperSite, ISerializable
    {
        public const string StudyName_Default = "Default study";
        public const string StudyName_Recalculation = "Recalculation";
        public const string StudyName_Selective = "Selective calculation";
        public const string StudyName_AllPoints = "All";

        public uint ID;
        public string Name;

        // в списке - массив(для каждого параметра)
        // каждый массив - размер равен кол-ву точек
        public List<PrmValueDef[]> pvdValsDefList;

        // время последнего перечета для этого исследования
        public TimeSpan LastCalcTime;

        // для хранения настроек ПАРАМЕТРИЧЕСКОГО ИССЛЕДОВАНИЯ ВЫЧИСЛИТЕЛЬНОГО ПРИНТА
        public nmProtocolPointCln ParamStudioProtocol = new nmProtocolPointCln();

        // для хранения настроек ПАРАМЕТРИЧЕСКОГО ИССЛЕДОВАНИЯ ВЫЧИСЛИТЕЛЬНОГО ПРИНТА. ТИПа ГРАФИК
        // будеет храниться массив из нескольких гарфиков. Но этот регион будет активным
        public iosoGraphUnionStoredSettings ParamStudioGraphSettings = new iosoGraphUnionStoredSettings(false);


        // для хранения фильтра протокола ПАРАМЕТРИЧЕСКОГО ИССЛЕДОВАНИЯ ВЫЧИСЛИТЕЛЬНОГО ПРИНТА
        public nmFilter ParamStudioProtocolFilter = new nmFilter();

        // для хранения настроек грида 
        public nmGridProtocolStoredSettings ParamStudies = new nmGridProtocolStoredSettings();


        #region Serialization
        public nmParametricTask()
        { }

        protected nmParametricTask(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this as InmSerializeHelperSite);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {

            nmSerializeHelper.Serialize(this, info, context, this as InmSerializeHelperSite);


        }

        //This method is called just before any of field 
        //  serialization/deserialization was made
        //info - never NULL
        //context - never NULL
        //  Method returnes TRUE if information about classes has been modified 
        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection,object obj, SerializationInfo info,
                                StreamingContext context, FieldInfo fi)
        {

            return false;
        }

        //This method is called just after any of field 
        //  serialization/deserialization was made
        //info - never NULL
        //context - never NULL
        //e - if NULL - then no exception was thrown
        //Methed returns TRUE if any of field values was changed while this method executed 
        bool InmSerializeHelperSite.AfterOperation(   nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                StreamingContext context, FieldInfo fi, Exception e)
        {
            if (nmSerializeDirection.Deserialize != enuDirection
                || null == e)
                return false;
            switch ( fi.Name )
            {
                // When graph settings fail to load, a single graph is read from the older flat
                // field layout and placed in slot 0.
                case "ParamStudioGraphSettings":
                    ParamStudioGraphSettings = new iosoGraphUnionStoredSettings(false);
                    nmGraphSettings gs = new nmGraphSettings();
                    nmSerializeHelper.Serialize(gs, info, context, gs as InmSerializeHelperSite);
                    ParamStudioGraphSettings.Graps[ 0 ] = gs.GetCopy();
                    break;
                case "LastCalcTime":
                    LastCalcTime = new TimeSpan(0);
                    break;
            }

            return false;
        }
        #endregion


        /// <summary>
        /// The four highest IDs are reserved for the built-in studies and show localized names;
        /// other IDs show Name.
        /// </summary>
        public override string ToString()
        {
            switch(ID)
            {
                case uint.MaxValue - 3:
                    return nmMUISupport.ParametricStudyName_AllPoints;
                case uint.MaxValue - 2:
                    return nmMUISupport.ParametricStudyName_Selective;
                case uint.MaxValue - 1:
                    return nmMUISupport.ParametricStudyName_Recalculation;
                case uint.MaxValue:
                    return nmMUISupport.ParametricStudyName_Default;
                default:
                    return Name;
            }
        }

        //Copies current object into the study parameter.
        public void CopyTo(nmParametricTask study)
        {
            nmProjInfoCls.AddToLogAssertIf("nmParametricTask.CopyTo: null == study",study == null);

            study.ID = ID;
            study.Name = Name;
            study.ParamStudies  = ParamStudies.CreateCopy();
            study.ParamStudioGraphSettings = ParamStudioGraphSettings.GetCopy();
            study.ParamStudioProtocol = ParamStudioProtocol.CreateCopy();
            study.ParamStudioProtocolFilter = ParamStudioProtocolFilter.CreateCopy();

            if(pvdValsDefList != null)
            {
                study.pvdValsDefList = new List<PrmValueDef[]>();
                foreach(PrmValueDef [] arr in pvdValsDefList )
                {
                    if(arr == null)
                    {
                        study.pvdValsDefList.Add(null);
                        continue;
                    }
                    List<PrmValueDef> lst = new List<PrmValueDef>();
                    // A null entry inside an array throws.
                    foreach(PrmValueDef val in arr)
                        lst.Add(val.CreateCopy());
                    study.pvdValsDefList.Add(lst.ToArray());

                }
            }
        }
    }
}
