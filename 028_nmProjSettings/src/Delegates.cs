/*
 * Declares delegate signatures through which the settings code hands off selection, validation,
 * calculation, progress, view-info, model-reset and data-file or parameter add/remove events to
 * subscribers. Each is only a signature, so what runs depends on what gets attached. Every Check
 * and Before signature returns bool. Several come in Before/After pairs that receive the same
 * nmDataFileInfo.
 */
using System;
using System.Collections.Generic;

using nmShared;
using nmProjInfo;

using iosoLog; // Служба для сбора и обработки сообщений -liosoLog.dll


namespace nmProjSettings
{
	#region delegate nmEventHandler_SelectionChanged, описывающий обработку события заверешения выбора элемента в рамках Профиля модели
	/// <summary>
	/// Делегат nmEventHandler_SelectionChanged,  описывающий обработку события заверешения выбора элемента 
	///  в рамках Профиля модели
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="selectedElem"></param>
	public delegate void nmEventHandler_SelectionChanged(object sender, string selectedElem);
	#endregion //delegate nmEventHandler_SelectionChanged

	/// <summary>
	/// This has the same parameter list as nmEventHandler_SelectionChanged but is a separate type.
	/// One handler method fits either type, yet an instance of one cannot be assigned to a variable
	/// of the other.
	/// </summary>
	public delegate void nmEventHandler_MouseGoingThroughElem(object sender, string selectedElem);

	#region  Декларации-прототипы
	/// <summary>
	/// This holds for every bool signature here. When several handlers are attached, a plain invoke
	/// returns only the last handler's result. A false from an earlier handler is lost unless the
	/// caller walks GetInvocationList.
	/// </summary>
	public delegate bool CheckParamNamesEventHandler(object oParamNames);
	public delegate bool nmProjInfoEventHandler_CheckBeforeChangeProjSettings(object sender, bool bCritical);
	public delegate bool dlgAutoPortsSettingsEventHandler_CheckPorts(object sender, int iMasterPortValue, int iSlavePortValue);

	public delegate bool ChangeParamNameEventHandler(nmExcelParam param);

	public delegate bool CheckBeforeChangeProjSettings();
	public delegate void DoCalcEventHandler(uint idModel);
	public delegate void SetProgressDelegate(int cur, int max);

	/// <summary>
	/// Each handler must assign currentPointFilesTmpDirs before it returns. With several handlers
	/// attached, the caller receives the out list and the RunCoreResults of the last one invoked.
	/// </summary>
	public delegate RunCoreResults EventHandlerProjSettingsParamCalcNeed(object sender, nmProjInfoCls projForParamCalc,
		out List<string> currentPointFilesTmpDirs);
	public delegate void EventHandlerProjSettingsViewInfo(object sender, nmProjSettingsViewInfo e);
	public delegate void OnResetModelProjectEventHandler(object sender, nmModelInfo m);

	#endregion //	 Декларации-прототипы

	#region delegates, описывающие обработку событий, связанных с добавлением/удалением данных в файл
	public delegate bool BeforeAddDataFileEventHandler(nmModelInfo _mi, object oParamNames);
	public delegate void AfterAddDataFileEventHandler(nmModelInfo _mi, bool bIsInFile, nmDataFileInfo nmdfi);
	public delegate bool BeforeChangeOrRemoveDataFileEventHandler(nmModelInfo _mi, nmDataFileInfo nmdfi, String sNewTemplate); // CAD_Collection
	public delegate bool DoRemoveDataFileDelegate(nmModelInfo mi, nmDataFileInfo nmdfi, bool bDoSelectNode);
	#endregion //delegates, описывающие обработку событий, связанных с добавлением/удалением данных в файл

	#region Декларации делегатов, описывающих процесс добавления/удаления параметра в файл
	public delegate bool BeforeAddParamEventHandler(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew);
	public delegate void AfterAddParamEventHandler(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew);

	public delegate bool BeforeRemoveParamEventHandler(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove);
	/// <summary>
	/// Unlike AfterAddParamEventHandler, this also passes bSkipUpdate.
	/// </summary>
	public delegate void AfterRemoveParamEventHandler(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate);


	/// <summary>
	/// This takes only the file and no parameter, unlike the singular BeforeAddParamEventHandler.
	/// </summary>
	public delegate bool BeforeAddParamsEventHandler(nmDataFileInfo nmdfi); // Удалить данные в файле перед исправлением данных
	/// <summary>
	/// Unlike the void AfterAddParamEventHandler, this After form returns bool.
	/// </summary>
	public delegate bool AfterAddParamsEventHandler(nmDataFileInfo nmdfi); // Восстановить данные в файле после исправления данных


	public delegate bool BeforeRemoveParamsEventHandler(nmDataFileInfo nmdfi); // Удалить данные файла перед исправлением данных файла, появившихся в результате работы проектанта
	#endregion //Декларации делегатов, описывающих процесс добавления/удаления параметра в файл

	#region Декларации Делегатов, описывающих обработку событий модели и AlgDescription
	public delegate void OnParamSelectEventHandler(nmFileParamInfo fpi);
	#endregion //Декларации Делегатов, описывающих обработку событий модели и AlgDescription
}
