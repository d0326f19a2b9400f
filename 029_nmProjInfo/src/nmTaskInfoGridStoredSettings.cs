/*
 * Stores the view state of task results: grid settings for each result table, the current
 * iteration and tab, flags for the first display of graphs, a selected index and the auto-refresh
 * switch. It serializes through nmSerializeHelper, and AfterOperation puts fallback values into
 * fields whose deserialization failed. GetCopy builds a new instance part by part.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

using nmShared;

namespace nmProjInfo
{
    [Serializable]
    public class nmTaskInfoGridStoredSettings : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
    {
        public nmGridStoredSettings InParams = new nmGridStoredSettings();
        public nmGridStoredSettings OutParams = new nmGridStoredSettings();
        public nmGridStoredSettings SynParams = new nmGridStoredSettings();
        public nmGridStoredSettings AlgSignificance = new nmGridStoredSettings();
        
        public nmGridProtocolStoredSettings InitialPoints = new nmGridProtocolStoredSettings();
        public nmGridProtocolStoredSettings Protocol = new nmGridProtocolStoredSettings(); 


        public nmGridStoredSettings Significance = new nmGridStoredSettings();


		public nmGridStoredSettings Pareto = new nmGridStoredSettings();
        public nmGridStoredSettings ObjImpr = new nmGridStoredSettings();
        public nmGridStoredSettings History = new nmGridStoredSettings();
        
        /// <summary>
        /// Starts at -1, set in the constructor.
        /// </summary>
        public int CurrentIterIndex;
        /// <summary>
        /// A new object starts on the history tab.
        /// </summary>
        public ResultCurrentTab CurrentTab = ResultCurrentTab.rctHistory;

        public bool _IsFirstGraphParetoShow = true;
        public bool _IsFirstGraphObjImprShow = true;
        public bool _IsFirstGraphHistoryShow = true;
        public int icmbObjImprSelectedIndex = -1;
        public bool bRefreshAuto = true;
        public nmTaskInfoGridStoredSettings()
        { 
            CurrentIterIndex = -1;
        }



        #region Serialization
        /// <summary>
        /// Chaining to the parameterless constructor sets CurrentIterIndex to -1 and creates every
        /// grid object before the helper fills fields.
        /// </summary>
        protected nmTaskInfoGridStoredSettings(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {

            nmSerializeHelper.Serialize(this, info, context, this as InmSerializeHelperSite);

           
        }

        //This method is called just after any of field 
        //  serialization/deserialization was made
        //info - never NULL
        //context - never NULL
        //e - if NULL - then no exception was thrown
        //Methed returns TRUE if any of field values was changed while this method executed 
        bool InmSerializeHelperSite.AfterOperation(   nmSerializeDirection enuDirection,object obj, SerializationInfo info,
                                StreamingContext context, FieldInfo fi, Exception e)
        {
            // Acts only on a failed field while deserializing; the method always returns false.
            if (nmSerializeDirection.Deserialize != enuDirection
                || null == e)
                return false;
            switch(fi.Name)
            {
                // These names are set to -1 through fi by reflection rather than through a typed
                // field.
                case "iParetoIterIndex":
                case "iObjImprIterIndex":
                case "iHistoryIterIndex":
                    fi.SetValue(this,-1);
                    break;
                case "CurrentTab":
                    // A failed CurrentTab falls back to the Pareto tab, not the history tab a new
                    // object starts on.
                    fi.SetValue(this, ResultCurrentTab.rctPareto);
                    break;
                case "CurParetoVisPres":
                    // Also set through fi, here to the table presentation.
                    fi.SetValue(this, RestCurVisPresentation.rcvpTable);
                    break;
                case "icmbObjImprSelectedIndex":
                    // The remaining cases restore the same values the field initializers give.
                    this.icmbObjImprSelectedIndex = -1;
                    break;
                case "_IsFirstGraphParetoShow":
                    this._IsFirstGraphParetoShow = true;
                    break;
                case "_IsFirstGraphObjImprShow":
                    this._IsFirstGraphObjImprShow = true;
                    break;
                case "bRefreshAuto":
                    this.bRefreshAuto = true;
                    break;

                    
                // Any other failed field, such as CurrentIterIndex or a grid object, is left as
                // the helper leaves it.
                default:
                    break;
            }
            return false;
        }
        #endregion


        internal nmTaskInfoGridStoredSettings GetCopy()
        {
            // Starts from a constructed instance, then overwrites every field. History and
            // Significance are copied with GetCopy and the other grids with CreateCopy, so no grid
            // field may be null.
            nmTaskInfoGridStoredSettings retval=new nmTaskInfoGridStoredSettings();

            retval._IsFirstGraphObjImprShow=_IsFirstGraphObjImprShow;
            retval._IsFirstGraphHistoryShow=_IsFirstGraphHistoryShow;
            retval._IsFirstGraphParetoShow=_IsFirstGraphParetoShow;

            retval.AlgSignificance=AlgSignificance.CreateCopy();
            retval.bRefreshAuto=bRefreshAuto;
            retval.CurrentIterIndex=CurrentIterIndex;
            retval.CurrentTab=CurrentTab;
            retval.History=History.GetCopy();
            retval.icmbObjImprSelectedIndex=icmbObjImprSelectedIndex;
            retval.InitialPoints=InitialPoints.CreateCopy();
            retval.InParams=InParams.CreateCopy();
            retval.ObjImpr=ObjImpr.CreateCopy();
            retval.OutParams=OutParams.CreateCopy();
            retval.Pareto=Pareto.CreateCopy();
            retval.Protocol=Protocol.CreateCopy();
            retval.Significance=Significance.GetCopy();
            retval.SynParams=SynParams.CreateCopy();

            return retval;
        }
        
    }
}
