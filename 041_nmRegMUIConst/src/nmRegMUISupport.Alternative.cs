/*
 * Static text for update progress and language-loader errors; inheriting nmRegMUISupportForm
 * exposes its form strings here too.
 */
namespace nmRegMUIConst
{
    public class nmRegMUISupport : nmRegMUISupportForm
    {
        /// <summary>
        /// Progress messages are in Russian; the loader error text below is in English.
        /// </summary>
        public static string cs_ZalraVio_nmIosoForm_Backup = "Записываем резервную копию старых файлов";
        public static string cs_ZalraVio_nmIosoForm_Update = "Размещаем новые версии файлов из обновления";
        public static string cs_ZalraVio_nmIosoForm_Finish = "Обновление завершено";       
        public static string cs_LangLoaderErrorMsg      = "MUI module not found or MUI module bad format. Re-install application please.";
        public static string cs_LangLoaderErrorCaption  = "MUI module load error";
    }
}
