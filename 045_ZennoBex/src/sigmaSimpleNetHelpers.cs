using System;
using System.Text;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace ZennoBex
{
    public class sigmaNetworkHelper
    {
        /// <summary>
        /// Loops until exactly iPacksize bytes arrive; a closed connection throws. Each Read can
        /// time out after 5 s, which throws an IOException. iTryCount is not used.
        /// </summary>
        public static byte[] ReadBytes(NetworkStream networkStream, int iPacksize, int iTryCount = 10)
        {
            byte[] barrReceivedData = new byte[iPacksize];
            int iBytesReceived = 0;

            int bytes = 0;
            networkStream.ReadTimeout = 5000;
            do
            {
                bytes = networkStream.Read(barrReceivedData, iBytesReceived, iPacksize - iBytesReceived);
                if (0 == bytes) { throw new System.Exception("Connection closed by server"); }
                iBytesReceived += bytes;
            } while (iBytesReceived < iPacksize);

            return barrReceivedData;
        }

        # region Посылаем запрос заданному серверу, ждём ответа, отладка ошибок в общем блоке catch 
        /// <summary>
        /// Используем синхронную сетевую передачу данных. Подразумеваем, что нужно при задержках возвращать нуль-пакет по тайм-ауту из ReadBytes 
        /// в Main(...) выйти и вывести ошибку
        /// </summary>
        /// <param name="byPacketType">Код требования/ответа сервера</param>
        /// <param name="barrRequest">Массив запроса</param>
        /// <param name="sIp"></param><param name="iPort"></param>
        /// <returns>Массив данных ответа сервера</returns>
        public static byte[] SendRequestAndGetAnswer(string sIp, int iPort,ref byte byPacketType, byte[] barrRequest)
        {
            TcpClient tcpClient = null;
            NetworkStream networkStream = null;
            try
            {
                tcpClient = new TcpClient(sIp, iPort);
                networkStream = tcpClient.GetStream();
                networkStream.ReadTimeout = 5000;
                networkStream.WriteTimeout = 5000;

                //Отправили тип пакета
                networkStream.WriteByte(byPacketType);

                //Отправили длину пакета, данные 
                byte[] barrRequestArrLength = barrRequest != null ? BitConverter.GetBytes(barrRequest.Length) : BitConverter.GetBytes(0);
                networkStream.Write(barrRequestArrLength, 0, barrRequestArrLength.Length);
                if (barrRequest != null && barrRequest.Length > 0) { networkStream.Write(barrRequest, 0, barrRequest.Length); }
                //Получили тип пакета

                byPacketType = ReadBytes(networkStream, 1)[0];

                //Получили длину пакета
                byte[] barrReceivedArrLen = ReadBytes(networkStream, 4);
                // The length comes straight from the server and is used to size the buffer; a
                // negative value would make the allocation throw.
                int iArrLen = BitConverter.ToInt32(barrReceivedArrLen, 0);
                
                //Получили массив данных пакета
                if (0 != iArrLen)
                {
                    byte[] barrReceivedData = ReadBytes(networkStream, iArrLen);
                    return barrReceivedData;
                }
                else return null;
            }
            catch (Exception e) { throw e;
            }
            finally
            {
                if(networkStream!=null) networkStream.Close();
                if(tcpClient!=null) tcpClient.Close();
            }
        }
        #endregion

        # region Прочие вспомогательные функции
        //convert structure to byte array
        public static byte[] StructToBytes(object str)
        {
            int size = Marshal.SizeOf(str);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            // Passing false skips freeing the buffer's old contents; the memory is newly allocated,
            // so there is nothing to free. The memory is not freed if marshalling throws.
            Marshal.StructureToPtr(str, buffer, false);
            byte[] b = new byte[size];
            Marshal.Copy(buffer, b, 0, size);
            Marshal.FreeHGlobal(buffer);
            return b;
        }
        #endregion

    }  // End of Class sigmaNetworkHelper
}

namespace ZennoBex
{
    public class nmThreadHlpr
    {
        public nmThreadHlpr() { }

        #region Дополнительные функции для ожидания внешних асинхронных событий и работы с блокирующими маркерами из разных потоков
        /// <summary>
        /// ожидает заданное время (заолипс)
        /// </summary>
        /// <param name="iMSec"></param>
        public static bool WaitMSec(long iMSec) { return WaitMSec((int)iMSec); }
        /// <summary>
        /// Always sleeps for the whole interval, since nothing ever signals the event, and always
        /// returns true.
        /// </summary>
        public static bool WaitMSec(int iMSec)
        {
            try
            {
                System.Threading.AutoResetEvent w = new System.Threading.AutoResetEvent(false);
                w.WaitOne(iMSec, false);
            }
            catch (System.Exception) { }
            return true;
        }


        public static bool IntrlckdCheck(ref bool bCheckVar, bool bCheckVal)
        {
            return true;
        }
        #endregion

        public static void GCCollect()
        {
            // Collects once, waits for finalizers, then collects again so objects freed by those
            // finalizers are reclaimed too.
            System.GC.Collect(); //просим сборщик мусора прибраться,
            System.GC.WaitForPendingFinalizers(); //отдельным потоком мы дождёмся отработки деструкторов в памяти
            System.GC.Collect(); //убираем объекты, которые не разрушил деструктор, и память очищается;
        }
    } // End of Class nmThreadHlpr
}

namespace ZennoBex.Properties {
    using System;
    
    
    /// <summary>
    ///  Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///  Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZennoBex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///  Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///  обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///  Ищет локализованный ресурс типа System.Byte[].
        /// </summary>
        public static byte[] setupParams {
            get {
                object obj = ResourceManager.GetObject("setupParams", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///  Ищет локализованный ресурс типа System.Byte[].
        /// </summary>
        public static byte[] updateParams {
            get {
                object obj = ResourceManager.GetObject("updateParams", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
