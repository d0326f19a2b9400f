/*
 * Handler signature reporting a property change by element id and integer property code.
 */
namespace nmChart
{
	public delegate void ElemPropertyChangedEventHandler(object sender, uint elemId, int prop);
}
