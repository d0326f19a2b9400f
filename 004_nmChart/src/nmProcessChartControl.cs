using System;

using nmProjInfo;

namespace nmChart {
	/// <summary>
	/// Схема: 
	/// Перечисление вариантов состояний схемы.
	/// </summary>
	public enum nmChartState : byte {
		/// <summary>
		/// Состояние - Показывать полную схему.
		/// </summary>
		Normal	,
		/// <summary>
		/// Состояние - Показывать интегрированную схему.
		/// </summary>
		StatusIntegrated,	
		/// <summary>
		/// Состояние - Показывать схему полностью.
		/// </summary>
		WholeVisible,
		Standart = Normal // The name nmProjSettings uses.
	};	

#if false // repeat of nmChartElemArrows.cs, which is built
	/// <summary>
	/// Перечисление указывающее направление смещения относительно время закрепленного в элементе.
	/// </summary>
	public enum nmChartElemArrows : int{
		
		/// <summary>
		/// Нет смещения - элемент связан обоими концами.
		/// </summary>
		None		=0,

		/// <summary>
		/// Numbered so that Both equals Left | Right (1 | 2 = 3), with None as 0.
		/// </summary>
		Left		=1,
	
		Right	=2,

		Both	=3
	};
#endif

	/// <summary>
	/// Режим отображения хода вычислений.
	/// </summary>
	public enum CurrentProgressMode : int {
		/// <summary>
		/// Values are explicit, so reordering the members does not change their numbers.
		/// </summary>
		cpmWaiting		=0,
		cpmRunning		=1,
		cpmStopped		=2,
		cpmWaitReconnect	=3
	};

#if false // repeat of PolyLineType.cs and the delegate files (ElemClickHandler.cs ... ShowWholeChartEventHandler.cs), which are built
	/// <summary>
	/// Тип ломаной линии связи.
	/// </summary>
	public enum PolyLineType : byte {
		/// <summary>
		/// NotSet is 2, not 0, so default(PolyLineType) is In2In rather than NotSet.
		/// </summary>
		In2In	=0,
		Out2In	=1,
		NotSet	=2
	};

	/// <summary>
	/// Щелчок по элементу схемы.
	/// </summary>
	public delegate void ElemClickHandler(object sender, object elem);

	/// <summary>
	/// Сворачивание элемента схемы.
	/// </summary>
	public delegate void ElemCollapseHandler(object sender, object elem, nmProjInfoElemIndex index, ExpandEventArgs e);

	/// <summary>
	/// Двойной щелчок по элементу схемы.
	/// </summary>
	public delegate void ElemDoubleClickHandler(object sender, object elem, uint id, EventArgs e);

	/// <summary>
	/// Разворачивание элемента схемы.
	/// </summary>
	public delegate void ElemExpandHandler(object sender, object elem, nmProjInfoElemIndex index, ExpandEventArgs e);

	/// <summary>
	/// Изменение свойства элемента схемы.
	/// </summary>
	public delegate void ElemPropertyChangedEventHandler(object sender, uint elemId, int prop);

	/// <summary>
	/// Команда над элементом схемы.
	/// </summary>
	public delegate void ElemVerbEventHandler(object sender, uint elemId, int verb);

	/// <summary>
	/// Состояние модели на итерации.
	/// </summary>
	public delegate void IterationModelStatusDelegate(int iModelID, object additionalInfo);

	/// <summary>
	/// Ход выполнения.
	/// </summary>
	public delegate void ProgressEventHandler(object sender, int percent, int addition);

	/// <summary>
	/// Изменение признака показа интерфейса модели.
	/// </summary>
	public delegate void ShowModelGUIChandedEventHandler(object sender, uint idModel, bool value);

	/// <summary>
	/// Показ схемы целиком.
	/// </summary>
	public delegate void ShowWholeChartEventHandler();
#endif
}
