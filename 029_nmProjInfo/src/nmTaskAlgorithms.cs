/*
 * Keeps the optimizer algorithms configured for a task, plus the ID of the currently chosen one.
 * Each algorithm records a description file path, a unique ID, a property string, and non-parallel
 * and parallel executable names. The current algorithm is not stored as an object: it is looked up
 * by ID on every read, so it is null whenever no entry matches that ID.
 */
using System;
using System.Collections.Generic;

using nmShared;
using nmShared.Nodes;

namespace nmProjInfo
{
    [Serializable]
	public class nmOptimizerAlg
	{
		public string _PathToDescFile = "";
		public string _sUniqID = "";
		public string _sProperties = "";
		public string _NonParallelExeName = "";
		public string _ParallelExeName = "";
		public nmOptimizerAlg(string sPathToDescFile, string sUniqID,  
			string sProperties, string NonParallelExeName, string ParallelExeName)
		{
			_PathToDescFile = sPathToDescFile;
			_sUniqID = sUniqID;
			_sProperties = sProperties;
			_NonParallelExeName = NonParallelExeName;
			_ParallelExeName = ParallelExeName;
		}
		/// <summary>
		/// Copies field by field; all fields are strings, which are immutable, so the copy shares
		/// no mutable state with the original.
		/// </summary>
		public nmOptimizerAlg CreateCopy()
		{
			return new nmOptimizerAlg(_PathToDescFile, _sUniqID, _sProperties, _NonParallelExeName, _ParallelExeName);
		}
		public bool isEmbedded
		{
			get
			{
				try
				{
					// Only a description file given by a relative path counts as embedded, and the
					// LORNETRO algorithm never does; if the path check throws, the algorithm is
					// treated as embedded.
					return  !(nmTaskAlgorithms.LORNETROAlgID == _sUniqID) &&
							!System.IO.Path.IsPathRooted(_PathToDescFile);
				}
				catch{return true;}
			}
		}
	}

    [Serializable]
	public class nmTaskAlgorithms
	{
		public static readonly string LORNETROAlgID="LORNETRO";
		
		private string _sCurAlgID = null;
		public string CurrentAlgID
		{
			get {return _sCurAlgID;}
			// Accepts any value, including null or an ID that is not in the list.
			set {_sCurAlgID = value;}
		}
		
		public nmOptimizerAlg CurrentAlg
		{
			get { return Find(_sCurAlgID) ; }
		}

		/// <summary>
		/// Entries stay in insertion order. Add does not reject repeated IDs, so Find returns the
		/// earliest entry with a given ID.
		/// </summary>
		System.Collections.Generic.List<nmOptimizerAlg> AlgorithmsSettings = new System.Collections.Generic.List<nmOptimizerAlg>();

		public nmOptimizerAlg Add(string sPathToDescFile, string sUniqID,  
			string sProperties, string NonParallelExeName, string ParallelExeName)
		{
            var o = new nmOptimizerAlg(sPathToDescFile, sUniqID, sProperties, NonParallelExeName, ParallelExeName);
            AlgorithmsSettings.Add(o);
			return o;
		}

		public nmOptimizerAlg Find(string sUniqID)
		{
			// Linear scan using ordinal, case-sensitive string equality; returns null when nothing
			// matches.
			for(int i=0; i < AlgorithmsSettings.Count; ++i)
				if(AlgorithmsSettings[i]._sUniqID == sUniqID)
					return AlgorithmsSettings[i];
			return null;
		}

		public nmTaskAlgorithms CreateCopy()
		{
			var set = new nmTaskAlgorithms();
			// Rebuilds the list through Add, so the copy holds new nmOptimizerAlg objects in the
			// same order.
			for(int i=0; i < AlgorithmsSettings.Count; ++i)
				set.Add(AlgorithmsSettings[i]._PathToDescFile,
					AlgorithmsSettings[i]._sUniqID, 
					AlgorithmsSettings[i]._sProperties, 
					AlgorithmsSettings[i]._NonParallelExeName, 
					AlgorithmsSettings[i]._ParallelExeName);
			// Copies the ID rather than an object, so CurrentAlg on the copy resolves to the
			// copy's own entry.
			set._sCurAlgID = _sCurAlgID;
			return set;
		}
	}
}
