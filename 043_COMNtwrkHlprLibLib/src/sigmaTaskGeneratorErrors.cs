namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// HRESULTs by which the task generator asks for a network licence seat or its renewal. The
	/// type library is not in the tree; these values are the stand-in's own.
	/// </summary>
	public enum sigmaTaskGeneratorErrors
	{
		E_SIGMA_LICENSE_NETLIC_REQUEST_NEED = unchecked((int)0x80040201),
		E_SIGMA_LICENSE_NETLIC_UPDATE_NEED = unchecked((int)0x80040202)
	}
}
