// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmCustomPropertiesNames
    {
        public const string csCalcID = "CalcID";
        public const string csCalcStatusMsg = "CalcStatusMsg";
        public const string csCalcThreadMode = "CalcThreadMode";
        public const string csCheckedVariable = "CheckedVariable";
        public const string csCommonAPIDesc = "CommonAPIDesc";
        public const string csCommonAPIDescPath = "CommonAPIDescPath";
        public const string csCommonAPIDescProfileID = "CommonAPIDescProfileID";
        public const string csCommonAPIParamValues = "CommonAPIParamValues";
        public const string csLastFileData = "LastFileData";
        public const string csLocalWorkPath = "LocalWorkPath";
        public const string csModelID = "ModelID";
        public const string csModelOpenPath = "ModelOpenPath";
        public const string csPythonSourceCode = "PythonSourceCode";
        public const string csPythonSourceFileName = "PythonSourceFileName";
        public const string csPythonTestOKStatus = "PythonTestOKStatus";
        public const string csRemoteWorkPath = "RemoteWorkPath";
        public const string csSSHXMLTask = "SSHXMLTask";
        public const string csThreadID = "ThreadID";
    }
}
