using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// Coclass interface of MathParserClass: `new MathParser()` creates a MathParserClass.
	/// </summary>
	[ComImport]
	[Guid("1C559014-6A1F-4272-B989-EFBE4C4457B1")]
	[CoClass(typeof(MathParserClass))]
	public interface MathParser : IMathParser
	{
	}
}
