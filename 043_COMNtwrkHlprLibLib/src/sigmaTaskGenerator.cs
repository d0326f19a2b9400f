using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of sigmaTaskGeneratorClass: `new sigmaTaskGenerator()` creates a sigmaTaskGeneratorClass.
	/// </summary>
	[ComImport]
	[Guid("F6BBC18C-8403-4302-9A6D-7D842B7F4383")]
	[CoClass(typeof(sigmaTaskGeneratorClass))]
	public interface sigmaTaskGenerator : IsigmaTaskGenerator, _IsigmaTaskGeneratorEvents_Event
	{
	}
}
