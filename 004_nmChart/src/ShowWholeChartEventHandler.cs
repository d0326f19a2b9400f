/*
 * Parameterless handler signature, so subscribers receive no sender or event data.
 */
namespace nmChart
{
	#region Delegate definitions
	public delegate void ShowWholeChartEventHandler();
	#endregion
}
