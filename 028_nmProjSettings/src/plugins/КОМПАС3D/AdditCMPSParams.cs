using System;

using nmProjInfo;
using nmShared;

namespace nmProjSettings.plugins.КОМПАС3D
{
    // Структура, описывающая дополнительные параметры модели - дополнения к классу nmModelInfo
    public struct AdditCMPSParams
    {
        /// <summary>
        /// This struct carries the same name as the one in ModelConnectionAPI, so code that imports
        /// both namespaces has to qualify it; this version adds C3D export.
        /// </summary>
        public bool bIsInited;

        public bool bUseSaveProject_mode;
        public bool bSaveSTEP_mode;
        public bool bSaveIGES_mode;
        public bool bSaveSTL_mode;
        public bool bSaveVRML_mode;
        /// <summary>
        /// Pairs with sC3DFilePath below.
        /// </summary>
        public bool bSaveC3D_mode;

        public String sSTEPFilePath;
        public String sIGESFilePath;
        public String sVRMLFilePath;
        public String sSTLFilePath;
        public String sC3DFilePath;

        public String sProjectFileName;

        public bool bSaveScreenShoot;
        public String sScreenShootFileName;

        /// <summary>
        /// Set from the dialog's "ignore warnings" box.
        /// </summary>
        public bool bIgnoreWarning;
    }
}// namespace nmProjSettings.plugins.КОМПАС3D
