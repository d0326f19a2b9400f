namespace nmChart
{
	#region Delegate definitions
	/// <summary>
	/// Вызывается при изменении необходимости визуализации имени расчетной модели.
	/// </summary>
	public delegate void ShowModelGUIChandedEventHandler(object sender, uint idModel, bool value);
	#endregion
}
