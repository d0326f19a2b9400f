/*
 * Declares a mutable value type that bundles, for one model, export switches with their target
 * file paths, a project file name, and screenshot, design-table and flow-simulation flags. Because
 * it is a struct, assignment copies it. In default(AdditParams) every flag, including bIsInited,
 * is false and every string is null.
 */
using System;

using nmProjInfo;
using nmShared;

using nmProjSettings.plugins;

namespace nmProjSettings
{
    #region struct Структура, описывающая дополнительные параметры модели - дополнения к классу nmModelInfo для модели SOLIDWORKS
    //Структура, описывающая дополнительные параметры модели - дополнения к классу nmModelInfo для модели SOLIDWORKS
	public struct AdditParams
	{
		public bool bIsInited;

		public bool bUseSaveProject_mode;
		public bool bSaveWRL_mode;
		public bool bSaveParaSolid_mode;
		public bool bSaveIGES_mode;
		public bool bSaveSTLText_mode;
		public bool bSaveSTLBinary_mode;

		public String sWrlFilePath;
		public String sParasolidFilePath;
		public String sIGESFilePath;
		public String sSTLTextFilePath;
		public String sSTLBinaryFilePath;

		public String sProjectFileName;

		public bool bUseDesignTable;

		public bool bSaveScreenShoot;
		public String sScreenShootFileName;

		public bool bUseFlowSimulation;
	}
	#endregion //Структура, описывающая дополнительные параметры модели - дополнения к классу nmModelInfo для модели SOLIDWORKS
}// namespace nmProjSettings
