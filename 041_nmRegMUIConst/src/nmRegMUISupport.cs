/*
 * Adds Russian status texts for the backup, file-placement and finish stages of an update, the
 * English message and caption for a failed MUI load, and error-text prefixes.
 */
using System;

namespace nmRegMUIConst
{
    public class nmRegMUISupport : nmRegMUISupportForm
    {
        public static String cs_ZalraVio_nmIosoForm_Backup = "Записываем резервную копию старых файлов";
        public static String cs_ZalraVio_nmIosoForm_Update = "Размещаем новые версии файлов из обновления";
        public static String cs_ZalraVio_nmIosoForm_Finish = "Обновление завершено"; 

        public static String cs_LangLoaderErrorMsg = "MUI module not found or MUI module bad format. Re-install application please.";
        public static String cs_LangLoaderErrorCaption = "MUI module load error";

        /// <summary>
        /// Both start with CRLF, so each begins a new line when appended to message text.
        /// </summary>
        public static readonly string csErrBodyBegin = "\r\nError:\t";
        public static readonly string csErrAdditionalInfo = "\r\nMore info: ";
    }
}
