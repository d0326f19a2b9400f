using System;

namespace nmChart
{
	/// <summary>
	/// Summary description for ElemDoubleClickHandler.
	/// </summary>
	public delegate void ElemDoubleClickHandler(object sender, object elem, uint id, EventArgs e);
}
