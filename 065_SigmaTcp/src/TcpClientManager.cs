using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SigmaTcp
{
    /// <summary>
    /// Управляет TCP подключением: обеспечивает передачу и прием данных.
    /// При создании класса TcpClientManager.Run в него необходимо передать объект packetHandler, метод Invoke которого будет вызываться каждый
    /// раз, когда приходит запрос, запрос передается в метод как byte[].
    /// Внутренняя обработка информации после запуска класса происходит в потоке ReceiveLoop. 
    /// При необходимости можно остановить поток, используя метод Stop.
    /// </summary>
    public class TcpClientManager
    {
        public delegate void StoppedEventHandler(object sender);
        public delegate void DisconnectedEventHandler(object sender);
        public delegate byte[] PacketHandlerDelegate(TcpClientManager clientManager, byte[] data);
        public delegate PacketObject PacketObjectHandlerDelegate(TcpClientManager clientManager, PacketObject packet);

        private PacketHandlerDelegate _packetHandler = null;
        private PacketObjectHandlerDelegate _packetObjectHandler = null;

        private object _lockObject = new object();
        private TcpClient _tcpClient = null;
        private NetworkStream _netStream = null;
        private Thread _threadReceive = null;
        private byte[] _key = null; // начальный ключ приема
        private bool _stop;
        private Dictionary<byte[], PacketObject> _receiveRetList = new Dictionary<byte[], PacketObject>(); // список полученных ответов по ключу возврата


        private string _address = "";
        private const int MaxPacketLength = 256 * 1024 * 1024; // пакет с длиной больше этой или отрицательной считается испорченным

        public TcpClientManager()
        {
            Close(); // на случай если TCP не закрывается при присвоении нуля 
        }

        /// <summary>
        /// Запускает обработку пакетов на выполнентый клиент. Для получения результата в потоке обработки подключается packetHandler.
        /// </summary>
        /// <param name="tcpClient"></param>
        /// <param name="packetHandler"></param>
        public void Run(TcpClient tcpClient, byte[] key, PacketHandlerDelegate packetHandler)
        {
            Close();
            _packetHandler = packetHandler;

            Run(tcpClient, key);
        }

        /// <summary>
        /// Запускает обработку пакетов на выполнентый клиент. Для получения результата в потоке обработки подключается packetObjectHandler.
        /// </summary>
        /// <param name="tcpClient"></param>
        /// <param name="packetObjectHandler"></param>
        public void Run2(TcpClient tcpClient, byte[] key, PacketObjectHandlerDelegate packetObjectHandler)
        {
            Close();
            _packetObjectHandler = packetObjectHandler;

            Run(tcpClient, key);
        }

        /// <summary>
        /// Запрашивает остановку потока обработки после его выхода из состояния ожидания. Не блокирует.
        /// </summary>
        public void Stop()
        {
            _stop = true;
        }

        public void StopWait()
        {
            Stop();
            while (_threadReceive != null)
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Возвращает true если подключение имеется.
        /// </summary>
        public bool ConnectedTest
        {
            get
            {
                if (!Connected)
                    return false;

                NetworkStream netStream = _tcpClient.GetStream();
                netStream.ReadTimeout = 5000;
                netStream.WriteTimeout = 5000;
                lock (_lockObject) PingConnected(_tcpClient, netStream);

                return Connected;
            }
        }
        /// <summary>
        /// Возвращает true если подключение имеется.
        /// </summary>
        public bool Connected
        {
            get
            {
                return _tcpClient != null && _tcpClient.Connected;
            }
        }

        /// <summary>
        /// Отправляет запрос по подключению с информацией data и ключом возврата retKey. Возвращает ответ.
        /// </summary>
        public byte[] SendPacket(byte[] data, byte[] retKey)
        {
            return SendPacketInternal(data, retKey);
        }

        /// <summary>
        /// Отправляет пакет PacketObject по подключению. Возвращает ответ.
        /// </summary>
        public PacketObject SendPacket(PacketObject packet)
        {
            PacketObject p = new PacketObject();
            byte[] b = SendPacket(packet.GetBytes(), packet.RetKey);
            if (b == null) return null;
            try
            {
                p.GetObject(b);
            }
            catch (Exception)
            {
                return null;
            }
            return p;
        }

        private void Run(TcpClient tcpClient, byte[] key)
        {
            _tcpClient = tcpClient;
            _address = tcpClient.Client.RemoteEndPoint.ToString();
            _key = key;

            _netStream = _tcpClient.GetStream();

            string clientIP = _tcpClient.Client.RemoteEndPoint.ToString();
            _threadReceive = new Thread(new ThreadStart(() => { ReceiveLoop(); })); // создается поток ожидания и приема входных данных. 
            _threadReceive.Name = "TcpReceive: " + clientIP;
            _threadReceive.Start();
        }

        /// <summary>
        /// Освобождает данные и закрывает подключение. После освобождения к классу можно снова подключаться методом Run.
        /// </summary>
        private void Close()
        {
            if (_tcpClient != null && _tcpClient.Connected) RaiseDisconnected();

            if (_netStream != null)
                lock (_lockObject) _netStream.Close();

            _netStream = null;
            _tcpClient = null;
            _threadReceive = null;
            _key = null;
            _stop = false;
            _packetHandler = null;
            _packetObjectHandler = null;
        }

        /// <summary>
        /// Слушает подключенный клиент _tcpClient. Если _tcpClient не инициализирован или закрыт, происходит выход из метода.
        /// Метод обрабатывает данные tcp по очереди с помощью _packetHandler. 
        /// </summary>
        private void ReceiveLoop()
        {
            try
            {
                int timeToPing = 2000;

                // цикл пока клиент подключен или переменная _stop получит не 0
                while (!_stop && _tcpClient != null && _tcpClient.Connected)
                {
                    lock (_lockObject)
                    {
                        if (_stop) break;

                        if (_netStream.DataAvailable && _netStream.CanRead)
                        {
                            byte[] data = ReceivePacket(); // прием пакета в соответствии с _key
                            if (data == null) continue;

                            if (_packetHandler != null)
                            {
                                data = _packetHandler(this, data); // обработка пакета
                            }
                            else if(_packetObjectHandler!=null)
                            {
                                PacketObject packetObject = new PacketObject();
                                try
                                {
                                    packetObject.GetObject(data);
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("ReceiveLoop.PacketObject.GetObject: " + ex.Message);
                                    packetObject = null;
                                }
                                if (packetObject != null)
                                {
                                    if (packetObject.Direction == PacketObject.Directions.Return)
                                    {
                                        // ответы добавляем в список без обработки
                                        lock (_receiveRetList)
                                            _receiveRetList.Add(packetObject.RetKey, packetObject);
                                        packetObject = null;
                                    }
                                    else
                                    {
                                        PacketObject request = packetObject;
                                        try
                                        {
                                            packetObject = _packetObjectHandler(this, packetObject); // обработка пакетов
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine("ASSERT! ReceiveLoop._packetObjectHandler: " + ex.Message);
                                            packetObject = null;
                                        }
                                        // запрос с ключом возврата получает ответ (пустой, если обработчик не ответил), иначе отправитель ждет его бесконечно
                                        if (packetObject == null && request.RetKey != null)
                                            packetObject = new PacketObject(request.id, null, PacketObject.Directions.Return, request.RetKey);
                                    }
                                }
                                data = (packetObject == null) ? null : packetObject.GetBytes();
                            } else
                            {
                                Console.WriteLine("ASSERT! ReceiveLoop._packetObjectHandler: не подключен обработчик приема пакета. " +
                                    "Необходимо подключить packetHandler или packetObjectHandler.");
                                data = null;
                            }

                            // если ответ не null - отправляем ответ
                            if (data  != null)
                                SendPacket(data, null);
                        }
                    }

                    Thread.Sleep(10);
                    Application.DoEvents();

                    // В [timeToPing] мс все обработали, можно пинговать клиент, проверяем: живой ли
                    if (timeToPing > 10) timeToPing -= 10;
                    else
                    {
                        this.PingConnected();
                        timeToPing = 2000;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR! ReceiveLoop: " + ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

            Close();
            RaiseStopped();
        }

        /// <summary>
        /// Пинг клиента в текущем потоке.
        /// </summary>
        private void PingConnected()
        {
            lock (_lockObject) PingConnected(_tcpClient, _netStream);
        }
        public static void PingConnected(TcpClient tcpClient, NetworkStream netStream)
        {
            if (tcpClient == null || !tcpClient.Connected || netStream == null || !netStream.CanWrite) return;
            try
            {
                netStream.WriteByte(0);
            }
            catch
            {
                return;
            }
        }

        public event DisconnectedEventHandler Disconnected;
        private void RaiseDisconnected()
        {
            DisconnectedEventHandler handler = Disconnected;
            if (handler != null)
                handler(this);
        }

        public event StoppedEventHandler Stopped;
        private void RaiseStopped()
        {
            StoppedEventHandler handler = Stopped;
            if (handler != null)
                handler(this);
        }

        // Читает из _netStream len байтов
        private byte[] Read(int len)
        {
            byte[] b = new byte[len];
            if (len == 0) return b;

            int offset = 0;
            while (offset < len)
            {
                int count = _netStream.Read(b, offset, len - offset);
                if (count <= 0) break;
                offset += count;
            }
            return b;
        }

        // Прием пакета в соответствии с ключом _key. Если ключа нет возвращает полученный пакет сразу. При несоответствии вернет null.
        private byte[] ReceivePacket()
        {
            if ((_key != null) && (_key.Length != 0))
            {
                // a 0 byte before the key is the other side's ping (PingConnected), not a packet
                int first = _netStream.ReadByte();
                if (first <= 0) return null;
                // чтение ключа
                byte[] keyCheck = new[] { (byte)first }.Concat(Read(_key.Length - 1)).ToArray();
                if (keyCheck == null) return null;

                if (!_key.SequenceEqual(keyCheck)) return null;
            }

            byte[] b;
            // чтение размера пакета данных
            b = Read(4);
            int l = BitConverter.ToInt32(b, 0);
            if (l < 0 || l > MaxPacketLength) return null;

            // чтение пакета данных
            return Read(l);
        }

        /// <summary>
        /// Получает данные ответа без обработки и обертывания через PacketHandlerDelegate.
        /// Возвращает null, если ответ по ключу retKey еще не получен.
        /// </summary>
        /// <returns></returns>
        private byte[] ReceiveRetPacket(byte[] retKey)
        {
            // сначала ищем среди полученных ответов
            lock (_receiveRetList)
            {
                List<KeyValuePair<byte[], PacketObject>> Results = new List<KeyValuePair<byte[], PacketObject>>(_receiveRetList.Where(n => n.Key.SequenceEqual(retKey)));
                if(Results.Count>0)
                {
                    byte[] bRet = Results[0].Value.GetBytes();
                    _receiveRetList.Remove(Results[0].Key); // после обработки ключ удаляется
                    return bRet;
                }
            }

            return null;
        }

        /// <summary>
        /// Отправляет запрос с указанным ключом retKey. Возвращает ответ.
        /// </summary>
        private byte[] SendPacketInternal(byte[] data, byte[] retKey)
        {
            lock (_lockObject)
            {
                if ((_key != null) && (_key.Length != 0))
                {
                    // пишем ключ для верификации запроса
                    _netStream.Write(_key, 0, _key.Length);
                }
                

                // пишем размер и данные - пакеты
                _netStream.Write(BitConverter.GetBytes(data.Length), 0, 4);
                _netStream.Write(data, 0, data.Length);
                _netStream.Flush();

            }

            // очистка полученных данных
            data = null;

            // если ключ возврата не указан - возвращает null
            if (retKey == null) return null;

            // Ожидание ответа по ключу retKey.
            // В случае обрыва подключения, выход из цикла.
            while (!_stop && _tcpClient != null && _tcpClient.Connected)
            {
                // Получение пакета по ключу retKey. Если данные не получили, требуется дополнительное ожидание.
                data = ReceiveRetPacket(retKey);
                if (data != null) break;

                Thread.Sleep(10);
                Application.DoEvents();
            }

            // отдаем пакет полученных данных
            return data;
        }

        public string Address
        {
            get
            {
                return _address;
            }
        }

        /// <summary>
        /// Тип пакета
        /// </summary>
        [Serializable]
        public class PacketObject
        {
            [Serializable]
            public enum Directions { Forward, Return }
            public int id = -1; // [n]
            public Directions Direction; // [Forward, Return] - флаг входящего/исходящего потока
            public byte[] RetKey; // ключ возврата
            public Object Data; // сам объект обмена

            public PacketObject() { }
            public PacketObject(int id, Object data, Directions direction, byte[] retKey) : this()
            {
                this.id = id;
                Data = data;
                Direction = direction;
                RetKey = retKey;
            }
            public PacketObject(int id, Object data, bool needReturn = false) : this(id, data, Directions.Forward, (needReturn) ? Guid.NewGuid().ToByteArray() : null)
            { }
            public byte[] GetBytes()
            {
                byte[] tempBuf;
                BinaryFormatter formatter = new BinaryFormatter();
                using (MemoryStream ms = new MemoryStream()) // storing the data in MemoryStream
                {
                    formatter.Serialize(ms, this);
                    ms.Position = 0;
                    tempBuf = new byte[ms.Length];
                    ms.Read(tempBuf, 0, (int)ms.Length); // PacketObject в виде byte
                }

                return tempBuf;
            }
            public void GetObject(byte[] data)
            {
                try
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new PacketBinder();
                    using (MemoryStream ms = new MemoryStream(data, false)) // storing the data in MemoryStream
                    {
                        PacketObject packet = (PacketObject)formatter.Deserialize(ms); // переводим byte в PacketObject
                        id = packet.id;
                        Direction = packet.Direction;
                        RetKey = packet.RetKey;
                        Data = packet.Data;
                    }
                }catch (Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// Пропускает только то, что шлют отправители программы: PacketObject, простые типы, перечисления,
            /// массивы, List/Dictionary из них и собственные классы программы (не из сборок .NET).
            /// </summary>
            private sealed class PacketBinder : SerializationBinder
            {
                public override Type BindToType(string assemblyName, string typeName)
                {
                    Type t = Type.GetType(typeName + ", " + assemblyName, false);
                    if (t == null || !IsAllowed(t))
                        throw new SerializationException("Unexpected type in packet: " + typeName);
                    return t;
                }

                private static bool IsAllowed(Type t)
                {
                    if (t.IsArray)
                        return IsAllowed(t.GetElementType());
                    if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(PacketObject))
                        return true;
                    if (t.IsGenericType)
                    {
                        string d = t.GetGenericTypeDefinition().FullName;
                        if (d != typeof(List<>).FullName && d != typeof(Dictionary<,>).FullName && d != typeof(KeyValuePair<,>).FullName &&
                            d != "System.Collections.Generic.GenericEqualityComparer`1" && d != "System.Collections.Generic.ObjectEqualityComparer`1")
                            return false;
                        return t.GetGenericArguments().All(IsAllowed);
                    }
                    return t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.Assembly.GlobalAssemblyCache;
                }
            }
        }
    }



}
