namespace nmChart
{


	#region Global enumerations

	/// <summary>
	/// Состояния нод схемы
	/// </summary>
	public enum nmChartState : byte
	{
		/// <summary>
		/// Byte backing; the first value, Normal, is the default.
		/// </summary>
		Normal,
		StatusIntegrated,
		WholeVisible
	}
	#endregion
}
