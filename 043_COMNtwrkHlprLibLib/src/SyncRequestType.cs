/*
 * Numbers five request kinds implicitly from 0 to 4, so reordering the members changes their
 * values.
 */
namespace COMNtwrkHlprLibLib
{
	public enum SyncRequestType
	{
		srtRequestFileContent,
		srtRequestDirContent,
		srtRequestDirList,
		srtSyncMakeDir,
		srtSyncCommand
	}
}
