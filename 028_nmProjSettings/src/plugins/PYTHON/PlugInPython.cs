using nmShared;
using nmProjInfo;

namespace nmProjSettings.plugins.PYTHON
{
    //enum TypePythonCreation- type python creation
    public enum TypePythonCreation
    {
        /// <summary>
        /// Chooses between opening an existing script and writing a new one.
        /// </summary>
        tpcLoadExist,
        tpcCreateAndSaveNew
    }

    // Делегат AfterAddPythonParamEventHandler- делегат, описывающий обработку события выбора файла python
    public delegate void AfterAddPythonParamEventHandler(nmDataFileInfo dfi, bool IsInput);
}// namespace nmProjSettings.plugins.PYTHON
