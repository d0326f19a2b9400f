/*
 * Sends and receives length-prefixed packets over TCP, each made of one type byte, a four-byte
 * length written by BitConverter in the machine's byte order, and that many payload bytes.
 * SendRequestAndGetAnswer is the client side: it opens a connection, writes one packet, reads one
 * reply and closes. GetRequest and SendAnswer do the same reading and writing on a stream the
 * caller already holds. Every read goes through ReadBytes, which blocks until the exact byte count
 * has arrived.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;

namespace WelvoFen
{
    /// <summary>
    /// The data contract serializer writes this under the given contract name and namespace, so the
    /// peer must use the same ones. All seven fields are data members.
    /// </summary>
    [DataContract(Name = "RegisterNode", Namespace = "http://schemas.datacontract.org/2004/07/ZennoBex")]
    internal struct RegisterNode
    {
        [DataMember]
        public string sPath;
        [DataMember]
        public int pid;
        [DataMember]
        public string sSessionID;
        [DataMember]
        public int NodeParallelCalcCount;
        [DataMember]
        public uint nodeWorkMode;
        [DataMember]
        public bool IsHidden;
        [DataMember]
        public bool IsLast;
    }

    /// <summary>
    /// Packet type byte values. packetAnswerFail (0) is also the type GetRequest reports before it
    /// has read anything.
    /// </summary>
    public class sigmaSimpleNetPacketTypes
    {
        public static byte packetAnswerFail      = 0;
        public static byte packetTryRegister     = 1;
        public static byte packetTryRegisterAnswer = 2;
    }


    public class sigmaNetworkHelper
    {
        /// <summary>
        /// Loops until exactly iPacksize bytes have been read, because one NetworkStream.Read may
        /// return fewer bytes than asked.
        /// </summary>
        public static byte[] ReadBytes(NetworkStream networkStream, int iPacksize, int iTryCount = 10)
        {
            // A negative size can come from a corrupted length prefix decoded by the callers.
            if (iPacksize < 0)
                throw new Exception("Invalid packet size");

            // The buffer grows with the data actually received rather than with the announced size
            var barrResult = new byte[Math.Min(iPacksize, 65536)];
            int iRead = 0;
            int iReadTotal = 0;
            // Each Read that waits longer than 5000 ms throws an IOException, which ends the loop.
            networkStream.ReadTimeout = 5000;
            do
            {
                // The buffer doubles only when full and never grows past iPacksize. For 200000
                // bytes it goes 65536, then 131072, then 200000.
                if (iReadTotal == barrResult.Length && barrResult.Length < iPacksize)
                    Array.Resize(ref barrResult, (int)Math.Min((long)iPacksize, (long)barrResult.Length * 2));

                iRead = networkStream.Read(barrResult, iReadTotal, barrResult.Length - iReadTotal);
                // Read returns 0 only at end of stream. It also returns 0 for a zero-byte request,
                // so callers check for a zero length before calling.
                if (iRead == 0)
                    throw new Exception("Connection closed by server");

                iReadTotal += iRead;
            } while (iReadTotal < iPacksize);

            // The array is exactly iPacksize long, since growth is capped at that size.
            return barrResult;
        }

        /// <summary>
        /// Отправить запрос по указанному IP и дождаться ответа
        /// </summary>
        public static byte[] SendRequestAndGetAnswer(string sIp, int iPort, 
                                                        ref byte byPacketType, byte[] barrRequest)
        {
            TcpClient tcpClient = null;
            NetworkStream networkStream = null;

            try
            {
                tcpClient = new TcpClient(sIp, iPort);
                networkStream = tcpClient.GetStream();
                networkStream.ReadTimeout = 5000;
                networkStream.WriteTimeout = 5000;

                // Writes the request frame: type byte, four-byte length (0 for a null request),
                // then the payload if there is one.
                networkStream.WriteByte(byPacketType);
                var barrLength = barrRequest!=null? BitConverter.GetBytes(barrRequest.Length) :
                    BitConverter.GetBytes(0);
                networkStream.Write(barrLength, 0, barrLength.Length);
                if (barrRequest != null && barrRequest.Length > 0)
                    networkStream.Write(barrRequest, 0, barrRequest.Length);

                // The reply's type byte overwrites byPacketType, so the caller gets it back
                // through the ref parameter.
                byPacketType = ReadBytes(networkStream, 1, 10)[0];
                int iAnswerLength = BitConverter.ToInt32(ReadBytes(networkStream, 4, 10), 0);
                // A zero answer length returns null instead of reading zero bytes, which ReadBytes
                // would report as a closed connection.
                if (iAnswerLength != 0)
                    return ReadBytes(networkStream, iAnswerLength, 10);
                else
                    return null;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed after this one
                // exchange.
                if (networkStream != null)
                    networkStream.Close();
                if (tcpClient != null)
                    tcpClient.Close();
            }
        }

        // Получить данные из client stream
        public static byte[] GetRequest(NetworkStream stream, out byte byPacketType)
        {
            byPacketType = sigmaSimpleNetPacketTypes.packetAnswerFail;
            try
            {
                // Reads the same frame layout that SendRequestAndGetAnswer writes.
                byPacketType = ReadBytes(stream, 1, 10)[0];
                int iRequestLength = BitConverter.ToInt32(ReadBytes(stream, 4, 10), 0);
                if (iRequestLength != 0)
                    return ReadBytes(stream, iRequestLength, 10);
                else
                    return null;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        // Отправить ответ 
        public static void SendAnswer(NetworkStream stream, byte byPacketType, byte[] barrAnswer)
        {
            try
            {
                stream.WriteByte(byPacketType);
                // A null answer still sends a length of 0, so the reader's frame stays in step.
                var barrLength = barrAnswer != null ? BitConverter.GetBytes(barrAnswer.Length) :
                    BitConverter.GetBytes(0);
                stream.Write(barrLength, 0, barrLength.Length);
                if (barrAnswer != null && barrAnswer.Length > 0)
                    stream.Write(barrAnswer, 0, barrAnswer.Length);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Copies the struct's marshalled layout into unmanaged memory and then into a managed
        /// array of Marshal.SizeOf bytes.
        /// </summary>
        private static byte[] StructToBytes(object str)
        {
            int iSize = Marshal.SizeOf(str);
            IntPtr ptr = Marshal.AllocHGlobal(iSize);

            Marshal.StructureToPtr(str, ptr, false);

            byte[] arr = new byte[iSize];

            Marshal.Copy(ptr, arr, 0, iSize);
            Marshal.FreeHGlobal(ptr);

            return arr;
        }

        /// <summary>
        /// Only the first Marshal.SizeOf(obj) bytes are used, so bytearray must hold at least that
        /// many. The result replaces obj through the ref parameter.
        /// </summary>
        public static void BytesToStruct<T>(byte[] bytearray, ref T obj)
        {
            int rawsize = Marshal.SizeOf(obj);
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(bytearray, 0, buffer, rawsize);
            obj = (T)Marshal.PtrToStructure(buffer, typeof(T));
            Marshal.FreeHGlobal(buffer);
        }
    }
}
