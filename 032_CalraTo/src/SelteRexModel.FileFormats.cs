using System;

namespace CalraTo
{
  public partial class SelteRexModel
  {
    /// <summary>
    /// Values of FileFormat: 1 is the model file (.amdl, and the model inside an .exe), 3 the
    /// configuration saved beside a model .exe (.acfg, its data in a .csv).
    /// </summary>
    public static class FileFormats
    {
      public const Int32 LORNETROXmlModel = 1;
      public const Int32 XmlConfig = 3;
    }
  }
}
