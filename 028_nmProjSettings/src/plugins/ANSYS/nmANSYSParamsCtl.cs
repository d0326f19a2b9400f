using nmProjInfo;

namespace nmProjSettings.plugins.ANSYS
{
    /// <summary>
    /// The editor of an ANSYS Workbench model: its input and output parameters (the project's
    /// parameter set, read by the integration module into the model's data files).
    /// </summary>
    public class nmANSYSParamsCtl : nmModelParamsListCtl
    {
        public event BeforeAddDataFileEventHandler hBeforeAddDataFile;
        public event AfterAddDataFileEventHandler hAfterAddDataFile;
        public event BeforeAddParamEventHandler hBeforeAddParam;
        public event AfterAddParamEventHandler hAfterAddParam;
        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;
        public event AfterRemoveParamEventHandler hAfterRemoveParam;
        public event BeforeAddParamsEventHandler hBeforeAddParams;
        public event AfterAddParamsEventHandler hAfterAddParams;
        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;
    }
}
