using nmShared;
using System;
using System.Collections.Generic;

namespace nmProjInfo
{
    /// <summary>
    /// Список моделей ресурсов в сети
    /// </summary>
    [Serializable]
    public class lornetroModelProcessesList
    {
        // Модели ресурсов для расчётов в сети
        public Dictionary<int, lornetroModelProcesses> List =
            new Dictionary<int, lornetroModelProcesses>();
        // Максимально допустимое ресурсов для моделей в списке
        public int MaxProcesses = 1;

        /// <summary>
        /// Возвращает true, если хоть одна модель ресурсов содержит
        /// сведения о том, что число ресурсов ограничено
        /// </summary>
        public bool IsLimitedPresent
        {
            // The result is false for an empty list.
            get
            {
                foreach (KeyValuePair<int, lornetroModelProcesses> pair in List)
                {
                    lornetroModelProcesses model = pair.Value;
                    if (model.ProcessesLimited)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Возвращает true, если есть сведения об ограниченности вычислительных
        /// ресурсов, но общее их число не равно максимально допустимому
        /// </summary>
        public bool IsLimitedWarningPresent
        {
            // The result is false for an empty list or when no model is limited.
            get
            {
                foreach (KeyValuePair<int, lornetroModelProcesses> pair in List)
                {
                    lornetroModelProcesses model = pair.Value;
                    if (model.ProcessesLimited)
                    {
                        // Ресурсы ограничены. Проверяем, что их не меньше максимально возможного
                        int userProcesses = 0;
                        // The sum takes every connection, checked or not, unlike ProcessesCount.
                        // For example, processes 2 and 3 with MaxProcesses 8 give 5 < 8, so the
                        // warning is raised.
                        foreach (KeyValuePair<string, lornetroModelProcesses.ConnectionInfo> pair2 in model.Connections)
                            userProcesses += pair2.Value.Processes;

                        // One limited model below the maximum is enough to warn. The remaining
                        // models are not examined.
                        if (userProcesses < MaxProcesses)
                            return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Only Name is updated, taken from the current connection with the same unique id. IP,
        /// mode and the other model fields stay as saved.
        /// </summary>
        public void UpdateConnectionNames(Dictionary<string, IConnectionInfo> connections)
        {
            foreach (lornetroModelProcesses model in List.Values)
            {
                foreach (lornetroModelProcesses.ConnectionInfo conn in model.Connections.Values)
                {
                    IConnectionInfo conn2;
                    // Entries with no match in the supplied dictionary keep their saved name.
                    if (connections.TryGetValue(conn.Connection.GetUniqID(), out conn2))
                    {
                        // A matched entry must be a lornetroNetworkConnectionInfo, otherwise the
                        // cast throws InvalidCastException.
                        var netconn = ((lornetroNetworkConnectionInfo)conn2);
                        if (String.Compare(netconn.Name, conn.Connection.Name) != 0)
                        {
                            conn.Connection.Name = netconn.Name;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Создать независимую копию этого экземпляра для хранения в Undo
        /// </summary>
        public lornetroModelProcessesList CreateCopy()
        {
            // The copy is deep down to each ConnectionInfo, so undo state is not changed by later
            // edits to this list.
            lornetroModelProcessesList result = new lornetroModelProcessesList();
            foreach (KeyValuePair<int, lornetroModelProcesses> pair in List)
                result.List.Add(pair.Key, pair.Value.CreateCopy());
            result.MaxProcesses = MaxProcesses;
            return result;
        }
    }
}
