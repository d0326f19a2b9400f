/*
 * Reads and writes files either straight on disk, when the connection is local, or through a
 * short-lived network client when it is remote. Each remote path builds its own nmNtwrkClient with
 * logging locked and makes one request. It then turns a non-ok LastErrorInfo code into a message,
 * calls ShutdownAllServers(false) and Dispose, and only after that throws an Exception carrying
 * the message. Text is decoded with a given encoding or an autodetected one, and the GetText
 * overload without an encoding uses UTF8.
 */
using System;
using System.IO;
using System.Collections.Generic;
using nmShared;
using nmSharedConst;
using nmShared2;

namespace nmNetworkTools
{
    public class nmNtwrkFileHelper
    {
        public static string GetText(IConnectionInfo connectionInfo, string localFilePath)
        {
            return GetText(connectionInfo, localFilePath, nmFileEncoding.UTF8);
        }

        public static byte[] GetBinaryFile(IConnectionInfo connectionInfo, string localFilePath, bool ignoreSchedule = false)
        {
            byte[] rezFile = null;
            // Local reads take the whole file from disk; ignoreSchedule is only passed on for
            // remote requests.
            if (lornetroConnectionInfoHelper.IsLocalConnection(connectionInfo))
            {
                rezFile = File.ReadAllBytes(localFilePath);
            }
            else
            {
                nmNtwrkClient networkClient = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.nmNtwrkFileHelperID, "NtwrkFileHelper_1");
                networkClient.LogIsLocked = true;

                rezFile = networkClient.RequestFile(1, connectionInfo, localFilePath, false, ignoreSchedule);
                string strErrorInfo = null;
                // When the request returns no bytes, WaitError is called before LastErrorInfo is
                // checked. A zero-length file with an ok error code is still returned as an empty
                // array.
                if (rezFile == null || rezFile.Length == 0)
                    networkClient.WaitError();
                if (networkClient.LastErrorInfo.ErrCode != (int)nmNetworkLibErrCodes.ns_err_ok)
                    strErrorInfo = nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)networkClient.LastErrorInfo.ErrCode, networkClient.LastErrorInfo.ErrStr, null);
                // The client is shut down and disposed before any throw, so a failed request does
                // not leave it open.
                if (networkClient != null)
                {
                    networkClient.ShutdownAllServers(false);
                    networkClient.Dispose();
                }
                if (strErrorInfo != null)
                    throw new Exception(strErrorInfo);
            }

            return rezFile;
        }

        public static string GetTextAutodetectEncoding(IConnectionInfo connectionInfo, string localFilePath, out nmFileEncoding encoding)
        {
            Byte[] bytes = null;
            bytes = GetBinaryFile(connectionInfo, localFilePath);
            int offset;
            // AutodetectEncoding reports how many leading bytes belong to the encoding marker. For
            // example, an offset of 3 on a 10-byte file drops those 3 bytes and decodes the
            // remaining 7 with the detected encoding.
            encoding = nmDataConvert.GetEncoding(nmDataConvert.AutodetectEncoding(bytes, out offset));
            if (offset > 0)
            {
                List<Byte> lb = new List<byte>(bytes);
                lb.RemoveRange(0, offset);
                bytes = lb.ToArray();
            }

            return nmDataConvert.StringFromByteArray(bytes, encoding);

        }

        /// <summary>
        /// Same as the overload above, with the detected encoding discarded.
        /// </summary>
        public static string GetTextAutodetectEncoding(IConnectionInfo connectionInfo, string localFilePath)
        {
            nmFileEncoding encoding;
            return GetTextAutodetectEncoding(connectionInfo, localFilePath, out encoding);
        }

        public static string GetText(IConnectionInfo connectionInfo, string localFilePath, nmFileEncoding encoding)
        {
            string textFile = null;
            if (lornetroConnectionInfoHelper.IsLocalConnection(connectionInfo))
            {
                // BOM detection is turned off, so the file is read with exactly the encoding asked
                // for, through a 3000000-character buffer.
                using (StreamReader reader = new StreamReader(localFilePath, nmFileHelper.GetEncoding(encoding), false, 3000000))
                {
                    textFile = reader.ReadToEnd();
                    reader.Close();
                }
                return textFile;
            }
            nmNtwrkClient networkClient = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.nmNtwrkFileHelperID, "NtwrkFileHelper_2");
            networkClient.LogIsLocked = true;
            byte[] rezFile = networkClient.RequestFile(1, connectionInfo, localFilePath);
            if (rezFile == null || rezFile.Length == 0)
                networkClient.WaitError();
            // The bytes are decoded before the error check, so decoding runs even when the request
            // failed; an error still wins by throwing below.
            textFile = nmFileHelper.StringFromByteArray(rezFile, encoding);
            string strErrorInfo = null;
            if (networkClient.LastErrorInfo.ErrCode != (int)nmNetworkLibErrCodes.ns_err_ok)
                strErrorInfo = nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)networkClient.LastErrorInfo.ErrCode, networkClient.LastErrorInfo.ErrStr, null);
            if (networkClient != null)
            {
                networkClient.ShutdownAllServers(false);
                networkClient.Dispose();
            }
            if (strErrorInfo != null)
                throw new Exception(strErrorInfo);
            return textFile;
        }

        public static void SetText(string text, IConnectionInfo connectionInfo, string localFilePath, nmFileEncoding encoding)
        {
            if (lornetroConnectionInfoHelper.IsLocalConnection(connectionInfo))
            {
                // Append is false, so an existing file is overwritten with the encoded text.
                using (StreamWriter writer = new StreamWriter(localFilePath, false, nmFileHelper.GetEncoding(encoding), 3000000))
                {
                    writer.Write(text);
                    writer.Close();
                }
                return;
            }
            nmNtwrkClient networkClient = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.nmNtwrkFileHelperID, "NtwrkFileHelper_3");
            networkClient.LogIsLocked = true;
            // A remote write first opens a new "SendFile" session. SendInFile runs only if the
            // connection succeeds; otherwise nothing is sent, and only LastErrorInfo decides
            // whether an exception follows.
            if (networkClient.ConnectToModelServer(nmSessionId.New("SendFile"), 1, 1, "SendFile", 1, connectionInfo))
                networkClient.SendInFile(1, localFilePath, nmDataConvert.StringToByteArray(text, encoding));
            string strErrorInfo = null;
            if (networkClient.LastErrorInfo.ErrCode != (int)nmNetworkLibErrCodes.ns_err_ok)
                strErrorInfo = nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)networkClient.LastErrorInfo.ErrCode, networkClient.LastErrorInfo.ErrStr, null);
            if (networkClient != null)
            {
                networkClient.ShutdownAllServers(false);
                networkClient.Dispose();
            }
            if (strErrorInfo != null)
                throw new Exception(strErrorInfo);
        }

    }
}
