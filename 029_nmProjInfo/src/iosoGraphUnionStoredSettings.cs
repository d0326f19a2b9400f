using System;

namespace nmProjInfo
{
	/// <summary>
	/// Класс для хранения настроек кнопок (Графиков) на вкладке (Результаты \ Результаты расчета)
	/// </summary>
	[Serializable]
	public class iosoGraphUnionStoredSettings
	{
	    /// <summary>
	    /// Графиков 6 штук, т.к. в объединении их 6 видов.
	    /// </summary>
        public nmGraphSettings [] Graps = { new nmGraphSettings(), new nmGraphSettings(), new nmGraphSettings(), new nmGraphSettings(), new nmGraphSettings(), new nmGraphSettings() }; // 6 графиков, т.к. у объединения 6 видов
		
        /// <summary>
        /// GetCopy copies these two fields; ApplyToGraphSettingsOnly leaves them unchanged.
        /// </summary>
        public int SelectedIndex;
		public int ViewMode;

		public iosoGraphUnionStoredSettings ()
		{

		} // end of public iosoGraphUnionStoredSettings ()

		/// <summary>
		/// A missing source on either path leaves the six default settings in place.
		/// </summary>
		public iosoGraphUnionStoredSettings (bool isTask)
		{	//Если метод вызван с параметром true, то сохранение на вкладке (Графики) из вкладки (Задача)
			//иначе(false) из (Параметры \ Настройки визуализации)
			
			if (isTask)
			{
				if (nmProjInfoCls.Default == null || nmProjInfoCls.Default.Task == null || nmProjInfoCls.Default.Task.GraphSettings == null){
					return;	}

				//Запись в эти объекты текущих значений в (Задача \ Графики)
				nmProjInfoCls.Default.Task.GraphSettings.ApplyToGraphSettingsOnly(this);
			}
			else
			{
				if (nmProjInfoCls.Default == null || nmProjInfoCls.Default.Project == null ||	nmProjInfoCls.Default.Project.ParamStudioGraphSettings == null){
					return;	}

				//Запись в эти объекты текущих значений в (Параметры \ Настройки визуализации)
				nmProjInfoCls.Default.Project.ParamStudioGraphSettings.ApplyToGraphSettingsOnly(this);
			}
		} // end of public iosoGraphUnionStoredSettings (bool isTask)

		public iosoGraphUnionStoredSettings GetCopy()
		{
			iosoGraphUnionStoredSettings Copy = new iosoGraphUnionStoredSettings();
			for (int i = 0; i < Graps.Length; i++)
			{
				if(Graps[i] != null)
				{
					Copy.Graps[i] = Graps[i].GetCopy();
				}
				else
				{
					Copy.Graps[i] = null;
				}
			}

			Copy.SelectedIndex = this.SelectedIndex;
			Copy.ViewMode = this.ViewMode;
			
			return Copy;
		} // end of public iosoGraphUnionStoredSettings GetCopy()

		/// <summary>
		/// Копирует только настройки графиков (не затрагивая ViewMode и SelectedIndex)
		/// </summary>
		/// <param name="dst"></param>
		public void ApplyToGraphSettingsOnly(iosoGraphUnionStoredSettings dst)
		{
			// Assumes dst has at least as many slots as this one. A null source slot nulls the
			// matching slot in dst, and a null dst slot with a non-null source is passed on as
			// null.
			for (int i = 0; i < Graps.Length; i++)
			{
				if (Graps[i] != null)
				{
					Graps[i].ApplyToGraphSettingsOnly(dst.Graps[i]);
				}
				else
				{
					dst.Graps[i] = null;
				}
			}
		}
	} // end of public class iosoGraphUnionStoredSettings
} // end of namespace nmProjInfo
