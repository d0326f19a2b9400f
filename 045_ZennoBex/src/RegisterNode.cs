/*
 * Holds the registration request that RegisterSlaveNode serializes and sends to the local manager.
 */
using System;

namespace ZennoBex
{
    [Serializable()]
    struct RegisterNode
    {
        public string sPath;
        public int pid;
        public string sSessionID;
        public int NodeParallelCalcCount;
        public uint nodeWorkMode;
        public bool IsHidden;
        public bool IsLast;
    };
}
