using nmProjInfo;

namespace nmChart
{
	/// <summary>
	/// Summary description for ElemExpandHandler.
	/// </summary>
	public delegate void ElemExpandHandler(object sender, object elem, nmProjInfoElemIndex index, ExpandEventArgs e);
}
