using System.Collections.Generic;

namespace nmParamStudies
{
    /// <summary>
    /// Grid cell number format. Project is the default value because it is declared first, and
    /// reordering members changes their numeric values.
    /// </summary>
    public enum lornetroPlanGridCellFormats { Project, // ПРОЕКТ?
                                        General, // ОБЩИЙ
                                        Exponential // ЭКСПОНЕНЦИАЛЬНЫЙ
                                      }
    public delegate void OnStartStopCalcProcessInvitedEventHandler(); // Вызывается в тот момент, когда пользователю предлагается
    // выбрать расчетная прога, расчетная задача, с которой начинать расчеты.

    public delegate List<nmProjInfo.PrmValueDef[]> GetDefaultPrmValueDefArrayEventHandler();

    public delegate void ParamSettingsChangedEventHandler(object sender); // Any of settings is changed

}
