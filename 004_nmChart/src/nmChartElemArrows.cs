namespace nmChart
{
	/// <summary>
	/// Стрелка, присутствующая на графическом элементе chart control'а 
	/// </summary>
	public enum nmChartElemArrows
	{
		/// <summary>
		/// Both equals Left plus Right, so the values can be combined as bits.
		/// </summary>
		None	= 0,
		Left	= 1,
		Right	= 2,
		Both	= 3
	}
}
