using nmProjInfo;
using nmShared;

namespace nmProjSettings.plugins
{
    // Делегат, для проверки ошибок выполнения CheckStatusErrorEventHandler
    public delegate bool CheckStatusErrorEventHandler(object sender, string statusFileText, string logFileText);
}// namespace nmProjSettings.plugins
