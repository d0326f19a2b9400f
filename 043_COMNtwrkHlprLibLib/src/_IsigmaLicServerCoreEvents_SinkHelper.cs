using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Sink advised on the licence server core's connection point by the event provider; it hands
	/// each event to the one delegate it was created for.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IsigmaLicServerCoreEvents_SinkHelper : _IsigmaLicServerCoreEvents
	{
		public int m_dwCookie;
		public _IsigmaLicServerCoreEvents_LicenseStatusChangedEventHandler m_LicenseStatusChangedDelegate;
		public _IsigmaLicServerCoreEvents_OnLogMessageFromCoreEventHandler m_OnLogMessageFromCoreDelegate;

		internal _IsigmaLicServerCoreEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_LicenseStatusChangedDelegate = null;
			m_OnLogMessageFromCoreDelegate = null;
		}

		public void LicenseStatusChanged(int iLicID, LicenseStatus statusCode, string sAdditionalInfoString)
		{
			if (m_LicenseStatusChangedDelegate != null)
				m_LicenseStatusChangedDelegate(iLicID, statusCode, sAdditionalInfoString);
		}

		public void OnLogMessageFromCore(string sMessage)
		{
			if (m_OnLogMessageFromCoreDelegate != null)
				m_OnLogMessageFromCoreDelegate(sMessage);
		}
	}
}
