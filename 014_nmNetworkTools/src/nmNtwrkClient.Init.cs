using System;

namespace nmNetworkTools
{
  public partial class nmNtwrkClient
  {
    // The client's own part of the packed model ids (OBJECTS_ID_LIST) and its name for the log; all
    // clients work through the one helper of the process.
    private void InitClientClass(uint uiObjectID, string name)
    {
      _iContextModelID = uiObjectID;
      Name = name;
      m_nhComHlpr = COMNtwrkHlprClassSingleton.Instance;
    }

    // The helper is shared by every client and lives as long as the process: a client only lets go
    // of it.
    protected virtual void Dispose(bool disposing)
    {
      m_nhComHlpr = null;
    }
  }
}
