/*
 * Keeps the optimizer algorithms known to a task and which one is current. nmOptimizerAlg holds
 * one entry's description path, unique ID, properties text and two executable names.
 * nmTaskAlgorithms owns a list of these entries, appends through Add, and resolves CurrentAlg on
 * every read with a linear Find over CurrentAlgID. CreateCopy rebuilds the list from new entries
 * and keeps the same current ID, so the copy resolves to the matching algorithm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using nmShared;
using nmTextView;

namespace nmProjInfo
{
    [Serializable]
    public class nmOptimizerAlg
    {
        // внутренний путь к алгоритму, если он не роот
        public string _PathToDescFile = "";
        public string _sUniqID = "";
        public string _sProperties = "";
        public string _NonParallelExeName = "";
        public string _ParallelExeName = "";
        public nmOptimizerAlg(string sPathToDescFile, string sUniqID, string sProperties, string NonParallelExeName, string ParallelExeName)
        {
            _PathToDescFile = sPathToDescFile;
            _sUniqID = sUniqID;
            _sProperties = sProperties; 
            _NonParallelExeName = NonParallelExeName;
            _ParallelExeName = ParallelExeName;
        }

        // Создание копии
        public nmOptimizerAlg CreateCopy()
        {
            return new nmOptimizerAlg(_PathToDescFile, _sUniqID, _sProperties, _NonParallelExeName, _ParallelExeName );
        }

        // is it embedded algorithm
        public bool isEmbedded{ get{ 
            try {
                // Returns true for any ID other than IOSOAlgID whose description path is relative.
                // For example, ID "A" with "algs\a.xml" gives true, and with a rooted
                // "C:\algs\a.xml" gives false. For the IOSO entry the && stops early, so it is
                // always false. If IsPathRooted throws on an invalid path, the catch treats the
                // entry as embedded.
                return (nmTaskAlgorithms.IOSOAlgID != this._sUniqID) && (!System.IO.Path.IsPathRooted(this._PathToDescFile));
            }
            catch {
                return true;
            }
        }}
    }

    // collection of algorithms settings
    [Serializable]
    public class nmTaskAlgorithms
    {
        public static readonly string IOSOAlgID = "IOSO";

        // algorithm container
        private System.Collections.Generic.List<nmOptimizerAlg> AlgorithmsSettings = new System.Collections.Generic.List<nmOptimizerAlg>();
        
        // current task
        private string _sCurAlgID = null;
        public string CurrentAlgID
        {
            get { return _sCurAlgID; }
            // The setter does not check the ID against the list; an ID with no entry makes
            // CurrentAlg return null.
            set { _sCurAlgID = value; }
        }

        // retrive current alg info var
        public nmOptimizerAlg CurrentAlg{ get{ return Find(_sCurAlgID); } }
        
        // Adding a new algorithm
        public nmOptimizerAlg Add(string sPathToDescFile, string sUniqID, string sProperties, string NonParallelExeName, string ParallelExeName)
        {
            nmOptimizerAlg new_alg = new nmOptimizerAlg(sPathToDescFile, sUniqID, sProperties, NonParallelExeName, ParallelExeName );
            // Duplicate IDs are not rejected, and Find returns the first entry added with a given
            // ID.
            AlgorithmsSettings.Add(new_alg);
            return new_alg;
        }
                    
        // Find in List
        public nmOptimizerAlg Find(string sUniqID)
        {
            for (int i = 0; i < AlgorithmsSettings.Count; i++ )
                if (AlgorithmsSettings[i]._sUniqID == sUniqID)
                    return AlgorithmsSettings[i];

            return null;
        }

        // Создание копии
        public nmTaskAlgorithms CreateCopy()
        {
            nmTaskAlgorithms ret = new nmTaskAlgorithms();
            for (int i = 0; i < AlgorithmsSettings.Count; i++ )
                ret.Add(AlgorithmsSettings[i]._PathToDescFile, 
                    AlgorithmsSettings[i]._sUniqID, 
                    AlgorithmsSettings[i]._sProperties, 
                    AlgorithmsSettings[i]._NonParallelExeName, 
                    AlgorithmsSettings[i]._ParallelExeName);
            ret._sCurAlgID = this._sCurAlgID;
            return ret;
        }                
    }
}
