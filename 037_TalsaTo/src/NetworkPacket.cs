using System;
using System.IO;

namespace TalsaTo
{
    public class NetworkPacket
    {
        public string Magic = "IOSO_OS";          // 8 bytes
        public int SessionId;             // 4 bytes, по умолчанию 0
        public Guid PacketId;             // 16 bytes
        public PacketType Type;           // 1 byte
        public bool IsNm;                 // 1 byte
        public string FileName;
        public byte[] Data;               // preceded by 4 bytes length
        public string ErrorMessage;

        public byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            using (var writer = new BinaryWriter(ms))
            {
                writer.Write(Magic);
                writer.Write(SessionId);
                writer.Write(PacketId.ToByteArray());
                writer.Write((byte)Type);
                writer.Write(IsNm);

                writer.Write(FileName ?? "");
                writer.Write(Data?.Length ?? 0);
                if (Data != null)
                    writer.Write(Data);

                writer.Write(ErrorMessage ?? "");

                return ms.ToArray();
            }
        }

        public static NetworkPacket Deserialize(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            using (var reader = new BinaryReader(ms))
            {

                var magic = reader.ReadString();
                if (magic != "IOSO_OS")
                    throw new InvalidDataException("Invalid packet magic");

                int sessionId = reader.ReadInt32();
                var pid = new Guid(reader.ReadBytes(16));
                var type = (PacketType)reader.ReadByte();
                var isNm = reader.ReadBoolean();

                string fileName = reader.ReadString();

                int dataLen = reader.ReadInt32();
                byte[] data = null;
                if (dataLen > 0)
                    data = reader.ReadBytes(dataLen);

                string error = reader.ReadString();

                return new NetworkPacket
                {
                    Magic = magic,
                    SessionId = sessionId,
                    PacketId = pid,
                    Type = type,
                    IsNm = isNm,
                    FileName = fileName,
                    Data = data,
                    ErrorMessage = error,
                };
            }
        }
    }
    public enum PacketType : byte
    {
        UploadFile = 1,      // Смена/Создание файла
        DownloadFile = 2,    // Задание/Результат
        Confirm = 3,         // Подтверждение
        Ack = 4,             // Подтверждение получения пакета на транспортном уровне
        Sync = 5,            // Синхронизация (Heartbeat + проверка почтового ящика)
        Error = 6,           // Сообщение об ошибке
    }
}
