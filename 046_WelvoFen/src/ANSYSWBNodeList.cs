using System.Collections.Generic;

namespace WelvoFen
{
    /// <summary>
    /// A registered calculation node: its folder (in setup mode, the project file), its process and settings.
    /// </summary>
    public class node
    {
        public string nodePath;
        public int nodePID;
        public string nodeSessionID;
        public int NodeParallelCalcCount;
        public uint nodeWorkMode;
        public bool IsHidden;
    }

    /// <summary>
    /// The nodes registered for one job (one session ID); IsLastOnIteration tells that the last point of the
    /// optimizer's iteration has registered.
    /// </summary>
    public class ANSYSWBNodeList : List<node>
    {
        public bool IsLastOnIteration;
    }
}
