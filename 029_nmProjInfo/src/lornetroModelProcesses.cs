using nmShared;
using System;
using System.Collections.Generic;

namespace nmProjInfo
{
    /// <summary>
    /// Класс описывает модель ресурсов для вычисления в конкретной сети
    /// </summary>
    [Serializable]
    public class lornetroModelProcesses
    {
        // Id для этой модели в списке моделей
        public int RefID = 0;
        // Количество ресурсов ограничено
        public bool ProcessesLimited = false;
        // Подключения этой модели ресурсов
        public Dictionary<string, ConnectionInfo> Connections = new Dictionary<string, ConnectionInfo>();

        /// <summary>
        /// Создаёт список контейнеров для сопоставления подключений из этой модели ресурсов с новыми подключениями
        /// </summary>
        public static Dictionary<string, MergeInfo> Merge(
            Dictionary<string, lornetroNetworkConnectionInfo> connections1,
            Dictionary<string, lornetroNetworkConnectionInfo> connections2)
        {
            // Keys come from connection1.GetUniqID(), not from the key in connections1, so two
            // entries with the same unique id make Add throw ArgumentException.
            Dictionary<string, MergeInfo> result = new Dictionary<string, MergeInfo>();
            foreach (KeyValuePair<string, lornetroNetworkConnectionInfo> pair in connections1)
            {
                MergeInfo mergeInfo = new MergeInfo();
                mergeInfo.connection1 = pair.Value;
                result.Add(mergeInfo.connection1.GetUniqID(), mergeInfo);

                // Matching is tried first by key in connections2, then by IP address. An entry
                // with neither match keeps connection2 null and all three flags false.
                if (connections2.ContainsKey(pair.Key))
                {
                    // Такое подключение было в проекте
                    lornetroNetworkConnectionInfo connection = connections2[pair.Key];
                    mergeInfo.connection2 = connection;
                    mergeInfo.IdsIsEqual = true;
                    // This is an ordinal comparison, so IP strings must match exactly, including
                    // case and spacing, to count as equal.
                    mergeInfo.IpsIsEqual = String.Compare(mergeInfo.connection1.IP, mergeInfo.connection2.IP) == 0;
                    mergeInfo.ModesIsEqual =
                        mergeInfo.connection1.ConnectionMode == mergeInfo.connection2.ConnectionMode;
                }
                else
                {
                    // Подключения с таким Id не было. Поищем подключение с таким же IP-адресом (с большой
                    // вероятностью это то же самое подключение, компьютер переименовали через ssh)
                    foreach (KeyValuePair<string, lornetroNetworkConnectionInfo> pair2 in connections2)
                    {
                        lornetroNetworkConnectionInfo connection = pair2.Value;
                        // The first connection in connections2 with the same IP wins. With several
                        // such connections, the pick depends on dictionary enumeration order.
                        if (String.Compare(mergeInfo.connection1.IP, connection.IP) == 0)
                        {
                            mergeInfo.connection2 = connection;
                            // IdsIsEqual is false here, which marks a match by address only, so
                            // callers can treat it as less certain than a match by id.
                            mergeInfo.IdsIsEqual = false;
                            mergeInfo.IpsIsEqual = true;
                            mergeInfo.ModesIsEqual =
                                mergeInfo.connection1.ConnectionMode == mergeInfo.connection2.ConnectionMode;
                            break;
                        }
                        if (mergeInfo.connection2 != null)
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Количество ресурсов для расчёта этой модели. Для этого надо проанализировать
        /// подключения в этой модели ресурсов
        /// </summary>
        /// <param name="maxProcesses">Максимальное число вычислительных ресурсов, на
        /// которые рассчитана реализация многокритериального алгоритма</param>
        public int ProcessesCount(int maxProcesses)
        {
            // Only checked connections count toward the total. Unchecked ones are ignored even if
            // they have processes.
            int resultProcessesCount = 0;
            foreach (KeyValuePair<string, ConnectionInfo> pair in Connections)
            {
                ConnectionInfo connectionInfo = pair.Value;
                if (connectionInfo.Checked)
                    resultProcessesCount += connectionInfo.Processes;
            }
            // No checked processes means the model cannot run, whether or not it is limited.
            if (resultProcessesCount == 0)
                return 0;

            // An unlimited model always gets the full maxProcesses, whatever the checked total is.
            // For example, checked 3 + 4 = 7 with maxProcesses 5 gives 5, and with maxProcesses 10
            // it gives 10.
            if (!ProcessesLimited)
                return maxProcesses;

            // A limited model gets its checked total, capped at maxProcesses. For example, checked
            // 3 + 4 = 7 with maxProcesses 5 gives 5, and with maxProcesses 10 it gives 7.
            if (resultProcessesCount > maxProcesses)
                resultProcessesCount = maxProcesses;
            return resultProcessesCount;
        }

        /// <summary>
        /// Создать копию экземпляра модели ресурсов
        /// </summary>
        public lornetroModelProcesses CreateCopy()
        {
            lornetroModelProcesses result = new lornetroModelProcesses();
            result.RefID = RefID;
            result.ProcessesLimited = ProcessesLimited;
            // The copy gets its own dictionary and its own ConnectionInfo objects, so editing the
            // copy leaves this model unchanged.
            result.Connections = new Dictionary<string, ConnectionInfo>();
            foreach (KeyValuePair<string, ConnectionInfo> pair in Connections)
                result.Connections.Add(pair.Key, pair.Value.CreateCopy());
            return result;
        }

        [Serializable]
        public class ConnectionInfo
        {
            // Выбрано
            public bool Checked = false;
            // Количество ресурсов
            public int Processes = 1;
            // Параметры подключения
            public lornetroNetworkConnectionInfo Connection;
            // Папка, куда скопирована сигнатура на локальной машине
            public string LocalPath;
            // Использовать локальный путь для паралельного вычисления на компьютере в сети
            public bool UseLocalPath = true;

            /// <summary>
            /// Connection must be set before copying, because its CreateCopy is called without a
            /// null check.
            /// </summary>
            public ConnectionInfo CreateCopy()
            {
                return new ConnectionInfo()
                {
                    Checked = Checked,
                    Processes = Processes,
                    Connection = (lornetroNetworkConnectionInfo)Connection.CreateCopy(),
                    LocalPath = LocalPath,
                    UseLocalPath = UseLocalPath,
                };
            }
        }


        /// <summary>
        /// Соответствие между имеющимся подключением и подключением в списке
        /// подключений в проекте
        /// </summary>
        public class MergeInfo
        {
            // Совпал Id подключений
            public bool IdsIsEqual = false;
            // Совпали IP-адреса подключений
            public bool IpsIsEqual = false;
            // Совпал режим ресурса (основ., гост)
            public bool ModesIsEqual = false;
            // Подключение взятое из этого описания
            public lornetroNetworkConnectionInfo connection1;
            // Подключение совпадающее (или близкое) с описанным в этой математической модели
            public lornetroNetworkConnectionInfo connection2;
        }
    }
}
