/*
 * Stores the display settings of a results view (stored settings for three grids, their init
 * flags, tab, presentation, iteration index, split position and graph settings) and reads and
 * writes them through nmSerializeHelper via ISerializable. While the deserializing constructor
 * reads the fields, the AfterOperation hook resets any field whose read raised an exception. After
 * that, older per-view graph settings are moved into the GraphSettings union when all three are
 * present. GetCopy builds a separate instance field by field, copying each nested settings object
 * with its own copy method.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using nmShared;

namespace nmProjInfo
{
    /// <summary> материал для сериализации параметров настройки визуализации на закладке "Результаты" IOSO </summary> 
    [Serializable]
    public class ResultGUIProfile: nmSerializeHelperSiteImpl,InmSerializeHelperSite, ISerializable
    {
        public nmGridStoredSettings Pareto;
        public nmGridStoredSettings ObjImpr;
        public nmGridStoredSettings History;
        public bool ParetoGridInited;
        public bool ObjImprGridInited;
        public bool HistoryGridInited;
        public bool CurrentTracksVisible;
        public int icmbObjImprSelectedIndex;
        public bool bRefreshAuto;
        public nmGraphSettings HistoryGraphSettings;
        public nmGraphSettings ObjImprGraphSettings;
        public nmGraphSettings ParetoSetGraphSettings;
        /// <summary>
        /// Returned by ToString, so anything listing profiles shows this name; null until it is
        /// set.
        /// </summary>
        public string _sProfileUniqueName;
        public int CurrentIterIndex = -1;
        public ResultCurrentTab CurrentTab = ResultCurrentTab.rctHistory;
        public RestCurVisPresentation CurrentPresentation = RestCurVisPresentation.rcvpTableGraph;
        public int CurrentGraphGridSplitPosition = -1;
        /// <summary>
        /// Created here and recreated in AfterOperation if its read fails; GetCopy calls GetCopy on
        /// it with no null check, so it has to stay non-null.
        /// </summary>
        public iosoGraphUnionStoredSettings GraphSettings = new iosoGraphUnionStoredSettings(true);
        public override string ToString()
        {
            return _sProfileUniqueName;
        }

        public ResultGUIProfile()
        { 
        }

        protected ResultGUIProfile(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Passes itself as the helper site, so a field that fails to read is handed to
            // AfterOperation below.
            nmSerializeHelper.Deserialize(this, info, context, this);
            // перенос старых визуализаций в новые
            if ((null != HistoryGraphSettings) && ( null != ObjImprGraphSettings)
                && (null != ParetoSetGraphSettings))
            {
                for(int i = 0; i < GraphSettings.Graps.Length; i++)
                    GraphSettings.Graps[i] = HistoryGraphSettings.GetCopy();
                HistoryGraphSettings = null; ObjImprGraphSettings = null; ParetoSetGraphSettings = null;
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context);
        }

        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            // Acts only on a field whose read threw during deserialization; on serialization or a
            // successful read it returns at once. Every path returns false.
            if (nmSerializeDirection.sdDeserialize != enuDirection || null == e)
                return false;
            switch(fi.Name)
            {
                case "GraphSettings":
                    // A failed GraphSettings read is replaced by a fresh union whose first slot
                    // gets a copy of a new nmGraphSettings passed through the helper with the same
                    // info and context.
                    GraphSettings = new iosoGraphUnionStoredSettings(true);
                    var gs = new nmGraphSettings();
                    // work around for broken old format
                    nmSerializeHelper.Serialize(gs, info, context);
                    GraphSettings.Graps[0] = gs.GetCopy();
                    break;
                // Init flags that cannot be read fall back to false.
                case "ParetoGridInited": ParetoGridInited = false; break;
                case "ObjImprGridInited": ObjImprGridInited = false; break;
                case "HistoryGridInited": HistoryGridInited = false; break;
            }            
            return false;
        }

        public Object GetCopy()
        {
            ResultGUIProfile ret = new ResultGUIProfile();
            ret._sProfileUniqueName = _sProfileUniqueName;
            ret.bRefreshAuto = bRefreshAuto;
            ret.CurrentGraphGridSplitPosition = CurrentGraphGridSplitPosition;
            ret.CurrentIterIndex = CurrentIterIndex;
            ret.CurrentPresentation = CurrentPresentation;
            ret.CurrentTab = CurrentTab;
            ret.CurrentTracksVisible = CurrentTracksVisible;
            ret.GraphSettings = GraphSettings.GetCopy();
            // Nested objects that are null stay null in the copy. Pareto and ObjImpr are copied
            // with CreateCopy; History and the graph settings are copied with GetCopy.
            ret.History = History != null ? History.GetCopy() : null;
            ret.HistoryGraphSettings = HistoryGraphSettings != null ? HistoryGraphSettings.GetCopy() : null;
            ret.HistoryGridInited = HistoryGridInited;
            ret.icmbObjImprSelectedIndex = icmbObjImprSelectedIndex;
            ret.ObjImpr = ObjImpr != null ? ObjImpr.CreateCopy() : null;
            ret.ObjImprGraphSettings = ObjImprGraphSettings != null ? ObjImprGraphSettings.GetCopy() : null;
            ret.ObjImprGridInited = ObjImprGridInited;
            ret.Pareto = Pareto != null ? Pareto.CreateCopy() : null;
            ret.ParetoGridInited = ParetoGridInited;
            ret.ParetoSetGraphSettings = ParetoSetGraphSettings != null ? ParetoSetGraphSettings.GetCopy() : null;
            return ret;
        }
    }
    //------------------------------------------------------------------------------------
}
