/*
 * Handler signature passing the sender and the clicked element, both as untyped objects.
 */
namespace nmChart
{
	public delegate void ElemClickHandler(object sender, object elem);
}
