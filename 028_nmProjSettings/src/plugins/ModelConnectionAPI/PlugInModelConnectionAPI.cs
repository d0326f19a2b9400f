/*
 * Declares a value type holding STEP, IGES, STL and VRML export switches and paths, a project file
 * name and screenshot settings. It also declares delegate signatures for clicks, file and folder
 * opening, properties, removal, repaint, single-string and macro-change notifications on workspace
 * models.
 */
using System;
using System.Drawing;

using nmProjInfo;
using nmShared;

namespace nmProjSettings.plugins.ModelConnectionAPI
{
    // Структура, описывающая дополнительные параметры модели - дополнения к классу nmModelInfo
    public struct AdditCMPSParams
    {
        /// <summary>
        /// This is false in default(AdditCMPSParams). A struct of the same name in the КОМПАС3D
        /// namespace adds C3D and warning fields, so code importing both namespaces must qualify
        /// the name.
        /// </summary>
        public bool bIsInited;

        public bool bUseSaveProject_mode;
        public bool bSaveSTEP_mode;
        public bool bSaveIGES_mode;
        public bool bSaveSTL_mode;
        public bool bSaveVRML_mode;

        public String sSTEPFilePath;
        public String sIGESFilePath;
        public String sVRMLFilePath;
        public String sSTLFilePath;

        public String sProjectFileName;

        public bool bSaveScreenShoot;
        public String sScreenShootFileName;


    }

    public delegate void EventHandlerOnAlgPropertyChanget(string sPropertyName, object oValue);

}// namespace nmProjSettings.plugins.ModelConnectionAPI

namespace nmProjSettings
{
    #region Декларации-прототипы для обработки событий на модели в рабочей области
    //MouseMoveElem
    //SelectionChanged
    //ModelClick
    //ModelDblClick
    //OpenFiles
    //OpenFolder
    //OpenProperties
    //Remove
    //Repaint
    //OneStringParamDelegate
    //MacroChanged

    public delegate bool ModelClick(object sender, object elem, uint id, object e);
    /// <summary>
    /// Unlike ModelClick, this passes no event-arguments object. Both return bool and identify the
    /// model by a uint id, as the open, properties and remove signatures also do.
    /// </summary>
    public delegate bool ModelDblClick(object sender, object elem, uint id);

    public delegate void OpenFiles(uint id);
    public delegate void OpenFolder(uint id);
    public delegate void OpenProperties(uint id);

    public delegate void Remove(uint id);

    public delegate void Repaint(System.Drawing.Bitmap image);
    
    public delegate void OneStringParamDelegate(string sValue);
    public delegate void MacroChanged();

    #endregion // Декларации-прототипы для обработки событий на модели в рабочей области

}// namespace nmProjSettings
