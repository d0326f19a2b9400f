namespace nmTaskSetting { public class nmTaskSettingCtl : System.Windows.Forms.UserControl { public nmParameters.ViewModes ViewMode; public void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls p) {} }
 public class nmParameters { public enum ViewModes { ProjectSetting } } }
