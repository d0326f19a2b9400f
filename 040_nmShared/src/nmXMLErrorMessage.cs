using System;
using System.Text;
using System.Collections.Generic;
using System.Xml.Linq;

namespace nmShared
{
    /// <summary>
    /// класс для хранения сообщения об ошибке, состоящей из общего сообщения об ошибке и индивидчуальных сообщений об ошибках для файлов протоколов
    /// </summary>
    public class nmXMLErrorMessage
    {
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="sErrStr"></param>
        public nmXMLErrorMessage(string sErrStr)
        {
            try
            {
                // Unparseable input is logged and replaced with a fixed generic message, so the
                // properties always find a root.
                _xmlTree = XElement.Parse(sErrStr);
            }
            catch (Exception e)
            {
                SharedLog.AddToLog("nmXMLErrorMessage - ошибка в конструкторе. Не удается разобрать xml:\r\n" + sErrStr, e, true);
                const string desk = @"<LogFilesErrorMessage><CommonErrorMessage>Internal LORNETRO error. An error occurred while parsing xml. Please contact the LORNETRO developers.</CommonErrorMessage></LogFilesErrorMessage>";
                _xmlTree = XElement.Parse(desk);
            }
        }

        /// <summary>
        /// Определяет, является ли string xml-строчкой nmXMLErrorMessage
        /// </summary>
        /// <param name="sErrStr"></param>
        public static bool IsXMLErrorMessage(string sErrStr)
        {
            // A substring test only: any text containing the tag name passes, even if it is not
            // valid XML.
            return !(sErrStr.IndexOf("CommonErrorMessage") == -1);
        }

        /// <summary>
        /// пабликовый конструктор
        /// </summary>
        /// <param name="sErrStr"></param>
        public static nmXMLErrorMessage CreateFromString(string sErrStr)
        {
            return new nmXMLErrorMessage(sErrStr);
        }

        /// <summary>
        /// Общее сообщение об ошибке
        /// </summary>
        public string CommonErrorMessage
        {
            get
            {
                XElement eLogFilesErrorMessage;
                // The root may be LogFilesErrorMessage itself or its parent. A missing element
                // throws NullReferenceException.
                if (_xmlTree.Name != "LogFilesErrorMessage")
                    eLogFilesErrorMessage = _xmlTree.Element("LogFilesErrorMessage");
                else
                    eLogFilesErrorMessage = _xmlTree;

                  return eLogFilesErrorMessage.Element("CommonErrorMessage").Value;
            }
        }

        /// <summary>
        /// Словарь сообщений об ошибках. Ключи - названия файлов, значения - параметры ошибки.
        /// </summary>
        public Dictionary<string, string> LogMessages
        {
            get
            {
                Dictionary<string, string> dictErrorMessages = new Dictionary<string, string>();

                XElement eLogFilesErrorMessage;
                if (_xmlTree.Name != "LogFilesErrorMessage")
                    eLogFilesErrorMessage = _xmlTree.Element("LogFilesErrorMessage");
                else
                    eLogFilesErrorMessage = _xmlTree;

                foreach (XElement el in eLogFilesErrorMessage.Elements("LogFile"))
                {
                    string sLogName = el.Attribute("path").Value;
                    // A repeated path throws, and a LogFile without a path attribute throws
                    // NullReferenceException.
                    dictErrorMessages.Add(sLogName, el.Value);
                }

                return dictErrorMessages;
            }
        }

        /// <summary>
        /// Корректно написанное полное сообщение об ошибке для выдачи в MessageBox
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(CommonErrorMessage);
            foreach (KeyValuePair<string, string> kvp in LogMessages)
            {
                sb.AppendLine(kvp.Key + ":");
                // Each file name and its message each get their own line.
                sb.AppendLine(kvp.Value + ":");
            }

            return sb.ToString();
        }

        /// <summary>
        /// только сообщения об ошибках для записи в лог
        /// </summary>
        /// <returns></returns>
        public string ToStringOnlyMessages()
        {
            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> kvp in LogMessages)
            {
                // Entries that are blank after trimming are skipped. Each kept message is preceded
                // by an empty line.
                if (!String.IsNullOrEmpty(kvp.Value.Trim()))
                {
                    sb.AppendLine("");
                    sb.AppendLine(kvp.Value);
                }
            }

            return sb.ToString();
        }


        private XElement _xmlTree;
    }
}
