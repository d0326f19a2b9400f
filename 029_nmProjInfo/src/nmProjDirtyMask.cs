// The masks of nmProjInfoCls.Dirty that nmMainCtl tests before a launch: NeedReload holds the critical
// changes of the models and tasks (the calculation must reload the project), NeedSave the others.
namespace nmProjInfo
{
    public static class nmProjDirtyMask
    {
        public const nmProjInfoCls.DirtyFlags NeedReload = nmProjInfoCls.DirtyFlags.ModelParametersCritical | nmProjInfoCls.DirtyFlags.TaskParametersCritical;
        public const nmProjInfoCls.DirtyFlags NeedSave = nmProjInfoCls.DirtyFlags.Other | nmProjInfoCls.DirtyFlags.TaskProtocol | nmProjInfoCls.DirtyFlags.ParamProtocol
            | nmProjInfoCls.DirtyFlags.ModelParameters | nmProjInfoCls.DirtyFlags.ModelSettings | nmProjInfoCls.DirtyFlags.TaskParameters | nmProjInfoCls.DirtyFlags.TaskSettings;
    }
}
