namespace nmChart
{
	/// <summary>
	/// Тип соединения входов и выходов графических элементов
	/// </summary>
	public enum PolyLineType : byte
	{
		/// <summary>
		/// NotSet comes last, so the two real kinds keep values 0 and 1.
		/// </summary>
		In2In = 0,
		Out2In,
		NotSet
	}
}
