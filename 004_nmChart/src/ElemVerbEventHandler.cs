/*
 * Handler signature reporting a verb by element id and an integer verb code.
 */
namespace nmChart
{
	public delegate void ElemVerbEventHandler(object sender, uint elemId, int verb);
}
