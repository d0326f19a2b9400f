// Stand-in for FTPClient.FTPConnection of the old FTP library that the updater (042 ZalraVio FtpFile) uses:
// the members it calls, handed on to FluentFTP. Host names may carry a port ("host:21").
using System;
using FluentFTP;

namespace FTPClient
{
    public enum FTPMode
    {
        Active
    }

    public enum FTPFileTransferType
    {
        Binary
    }

    public class FTPConnection
    {
        private FtpClient _client;

        public void Open(string remoteHost, string user, string password, FTPMode mode)
        {
            int port = 0;
            int colon = remoteHost.LastIndexOf(':');
            if (colon > 0 && int.TryParse(remoteHost.Substring(colon + 1), out port))
                remoteHost = remoteHost.Substring(0, colon);
            _client = new FtpClient(remoteHost, user, password, port);
            _client.Config.DataConnectionType = FtpDataConnectionType.AutoActive;
            _client.Connect();
        }

        public void SetCurrentDirectory(string directory)
        {
            _client.SetWorkingDirectory(RemotePath(directory, true));
        }

        // A name is taken relative to the current directory; Windows separators become FTP ones.
        public void GetFile(string remoteFileName, string localFileName, FTPFileTransferType type)
        {
            _client.Config.DownloadDataType = FtpDataType.Binary;
            var status = _client.DownloadFile(localFileName, RemotePath(remoteFileName, false), FtpLocalExists.Overwrite);
            if (status != FtpStatus.Success)
                throw new Exception("FTP: the file was not received: " + remoteFileName);
        }

        public void Close()
        {
            if (null == _client) return;
            _client.Disconnect();
            _client.Dispose();
            _client = null;
        }

        private static string RemotePath(string path, bool keepRoot)
        {
            path = (path ?? "").Replace('\\', '/');
            return keepRoot ? path : path.TrimStart('/');
        }
    }
}
