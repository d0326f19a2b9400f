using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of sigmaNLPacketGeneratorClass: `new sigmaNLPacketGenerator()` creates a sigmaNLPacketGeneratorClass.
	/// </summary>
	[ComImport]
	[Guid("307DEB16-F1F2-45BA-82FC-0BA27CF2A3F8")]
	[CoClass(typeof(sigmaNLPacketGeneratorClass))]
	public interface sigmaNLPacketGenerator : IsigmaNLPacketGenerator, _IsigmaNLPacketGeneratorEvents_Event
	{
	}
}
