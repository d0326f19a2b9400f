namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Packet type bytes of the simple licence-server exchange (request and answer types). The
	/// values are the stand-in's own.
	/// </summary>
	public abstract class sigmaSimpleLicNetPacketTypes
	{
		public const byte packetAnswerFail = 0;
		public const byte packetAnswerErrMsg = 1;
		public const byte packetGetPublicKey = 2;
		public const byte packetGetActivation = 3;
		public const byte packetLowLevel = 4;
	}
}
