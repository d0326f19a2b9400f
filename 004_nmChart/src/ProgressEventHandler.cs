/*
 * Handler signature carrying the sender, a percent value and one further integer.
 */
namespace nmChart
{
	public delegate void ProgressEventHandler(object sender, int percent, int addition);
}
