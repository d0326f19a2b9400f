namespace nmChart
{
	/// <summary>
	/// The values nmChartCtl.Layout.cs writes to nmChartElemCtl.ElemVerb3State (an int), 1 for a saved file that
	/// exists and 0 for one that does not, as nmChartCtl.Layout.Alternative.cs writes them.
	/// </summary>
	internal static class FileAvailability
	{
		public const int Deleted = 0;
		public const int Available = 1;
	}
}
