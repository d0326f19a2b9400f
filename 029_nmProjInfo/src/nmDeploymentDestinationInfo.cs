/*
 * Serializable record of a deployment target: address, port and an optional connection.
 */
using System;

namespace nmProjInfo
{
    [Serializable]
    public class nmDeploymentDestinationInfo
    {
        public String IP;
        public Int32 Port;
        public nmShared.IConnectionInfo conn = null;
    }
}
