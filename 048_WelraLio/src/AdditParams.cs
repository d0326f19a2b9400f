/*
 * Holds optional export switches, each paired with a destination file path, for STL, IGES, STEP,
 * VRML, C3D and a screenshot.
 */
namespace WelraLio
{
    public struct AdditParams
    {
        public bool bSaveSTL_mode;
        public bool bSaveIGES_mode;
        public bool bSaveSTEP_mode;

        public string sSTLFilePath;
        public string sIGESFilePath;
        public string sSTEPFilePath;

        public bool bSaveScreenShoot;
        public string sScreenShootFilePath;

        public bool bSaveVRML_mode;
        public string sVRMLFilePath;

        public bool bSaveC3D_mode;
        public string sC3DFilePath;
    }

}
