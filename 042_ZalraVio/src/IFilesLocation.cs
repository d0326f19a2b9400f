/*
 * Supplies update files by name as readable streams from some source.
 */
using System.IO;

namespace ZalraVio
{
	/// <summary>
	/// Источник файлов обновления.
	/// </summary>
	public interface IFilesLocation
	{
		Stream GetFile(string sFileName);
	}

}
