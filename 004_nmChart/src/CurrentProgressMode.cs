using nmMUI;

namespace nmChart
{
	#region Global enumerations

	/// <summary>
	/// Flag for CurrentProgressMode of main progress bar
	/// </summary>
	public enum CurrentProgressMode
	{
		/// <summary>
		/// Explicit values keep the codes stable if stored or compared as integers.
		/// </summary>
		cpmWaiting = 0,
		cpmRunning = 1,
		cpmStopped = 2
	}
	#endregion
}
