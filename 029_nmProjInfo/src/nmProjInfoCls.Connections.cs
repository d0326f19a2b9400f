// The member of nmProjInfoCls that nmMainCtl calls before it saves a project: the project's list of
// connections (Connections) is made from the stored connections that its models use.
using System.Collections.Generic;
using nmShared;

namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        public void CreateConnectionsListAndPrepareForSave()
        {
            Dictionary<string, IConnectionInfo> all = lornetroConnectionInfoHelper.LoadList();
            Connections = new Dictionary<string, IConnectionInfo>();
            foreach (nmModelInfo m in Models)
                if (m.connectionSettingsUID != null && all.ContainsKey(m.connectionSettingsUID) && !Connections.ContainsKey(m.connectionSettingsUID))
                    Connections.Add(m.connectionSettingsUID, all[m.connectionSettingsUID]);
        }
    }
}
