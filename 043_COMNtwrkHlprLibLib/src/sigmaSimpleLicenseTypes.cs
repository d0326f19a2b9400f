namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Licence type that nmLicense.GetLicType reports for a network licence. The value is the
	/// stand-in's own.
	/// </summary>
	public enum sigmaSimpleLicenseTypes
	{
		sltNetwork = 1
	}
}
