using System;

namespace nmNetworkTools
{
  public partial class nmNtwrkClient
  {
    // The model id under which a client sends a command to the agent (SynCommandExec), as dlgLogin
    // of nmProjSettings names it.
    public enum CLIENT_COMMAND_TYPE
    {
      COMMAND_TYPE_CHECK_FUNCTIONAL = 1
    }
  }
}
