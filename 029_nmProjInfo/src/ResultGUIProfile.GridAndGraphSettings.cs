/*
 * Holds one saved layout of the results view: the selected iteration, tab and presentation, the
 * splitter position, grid settings for the Pareto, ObjImpr and History tables, and graph settings.
 * It is read and written through nmSerializeHelper. When reading, the constructor passes itself as
 * the helper site, so AfterOperation can reset fields that failed to load. The constructor then
 * folds the three per-view graph settings into GraphSettings.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

using nmShared;

namespace nmProjInfo
{
    [Serializable]
	public class ResultGUIProfile : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
	{
		public int CurrentIterIndex = -1;
		public ResultCurrentTab CurrentTab = ResultCurrentTab.rctHistory;
		public RestCurVisPresentation CurrentPresentation = RestCurVisPresentation.rcvpTableGraph;
		public int CurrentGraphGridSplitPosition = -1;
		public iosoGraphUnionStoredSettings GraphSettings = new iosoGraphUnionStoredSettings(true);

		//common settings for all result renderers
		public nmGridStoredSettings Pareto = null;
		public nmGridStoredSettings ObjImpr = null;
		public nmGridStoredSettings History = null;
		public bool ParetoGridInited = false;
		public bool ObjImprGridInited = false;
		public bool HistoryGridInited = false;
		public bool CurrentTracksVisible = false;
		public int icmbObjImprSelectedIndex = 0;
		public bool bRefreshAuto = false;
		public nmGraphSettings HistoryGraphSettings = null;
		public nmGraphSettings ObjImprGraphSettings = null;
		public nmGraphSettings ParetoSetGraphSettings = null;
		public string _sProfileUniqueName = null;

		/// <summary>
		/// Returns the profile's unique name, which is null until assigned.
		/// </summary>
		public override string ToString()
		{
			return _sProfileUniqueName;
		}
		public ResultGUIProfile() : base() {}

		/// <summary>
		/// Chaining to this() means every field starts at its initializer value before the helper
		/// fills it.
		/// </summary>
		protected ResultGUIProfile(SerializationInfo info, StreamingContext context) : this()
		{
			nmSerializeHelper.Deserialize(this, info, context, this);
			//try to keep only graphsettings - parent and child to the same properties ... 
			if(HistoryGraphSettings != null && ObjImprGraphSettings != null && ParetoSetGraphSettings != null)
			{
				for(var c = 0; c < GraphSettings.Graps.Length; c++)
					GraphSettings.Graps[c] = this.HistoryGraphSettings.GetCopy();
				HistoryGraphSettings = ObjImprGraphSettings = ParetoSetGraphSettings = null;
			}
		}

		void System.Runtime.Serialization.ISerializable.GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Writes with a null site, whereas the reading constructor passes this profile as the
			// site.
			nmSerializeHelper.Serialize(this, info, context, null);
		}
		#region  InmSerializeHelperSite members
		bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
		{
			// Acts only on a field that failed during deserialization (e non-null), and returns
			// false on every path.
			if(nmSerializeDirection.Deserialize != enuDirection || e == null)
				return false;
			switch(fi.Name)
			{
				// A failed GraphSettings is rebuilt with fresh slots, and a new nmGraphSettings,
				// put through the helper, is copied into slot 0.
				case "GraphSettings":
					this.GraphSettings = new iosoGraphUnionStoredSettings(true);
					nmGraphSettings gs = new nmGraphSettings();
					nmSerializeHelper.Serialize(gs, info, context, null);
					this.GraphSettings.Graps[0] = gs.GetCopy();
					break;
				// A failed init flag falls back to false, and any other failed field is left
				// untouched.
				case "ParetoGridInited":
					ParetoGridInited = false;
					break;
				case "ObjImprGridInited":
					ObjImprGridInited = false;
					break;
				case "HistoryGridInited":
					HistoryGridInited = false;
					break;
			}
			return false;
		}
		#endregion

		public Object GetCopy()
		{
			// Each non-null grid and graph setting is copied, and nulls stay null. GraphSettings
			// is copied without a null check, so it must be set.
			return new ResultGUIProfile()
			{
				_sProfileUniqueName = this._sProfileUniqueName,
				CurrentIterIndex = this.CurrentIterIndex,
				CurrentTab = this.CurrentTab,
				CurrentPresentation = this.CurrentPresentation,
				CurrentGraphGridSplitPosition = this.CurrentGraphGridSplitPosition,
				GraphSettings = this.GraphSettings.GetCopy(),
				Pareto = this.Pareto!=null?this.Pareto.CreateCopy():null,
				ObjImpr = this.ObjImpr!=null?this.ObjImpr.CreateCopy():null,
				History = this.History!=null?this.History.GetCopy():null,
				ParetoGridInited = this.ParetoGridInited,
				ObjImprGridInited = this.ObjImprGridInited,
				HistoryGridInited = this.HistoryGridInited,
				CurrentTracksVisible = this.CurrentTracksVisible,
				icmbObjImprSelectedIndex = this.icmbObjImprSelectedIndex,
				bRefreshAuto = this.bRefreshAuto,
				HistoryGraphSettings = this.HistoryGraphSettings!=null?this.HistoryGraphSettings.GetCopy():null,
				ObjImprGraphSettings = this.ObjImprGraphSettings!=null?this.ObjImprGraphSettings.GetCopy():null,
				ParetoSetGraphSettings = this.ParetoSetGraphSettings!=null?this.ParetoSetGraphSettings.GetCopy():null,
			};
		}
	}
}
