using System;

namespace nmNetworkTools
{
    /// <summary>
    /// Пакет ответа на запросы на рекорды пути по протоколу UDP передачи сигнала аптайма.
    /// </summary>
    public class PathRecordAnswerPacket : AnswerPacketBase
    {
        private string _FilePath;
        private string _UID;
        private string _Name;
        private string _ParentUID;

        /// <summary>
        /// Файловый путь.
        /// </summary>
        public string FilePath
        {
            get
            {
                return _FilePath;
            }

            set
            {
                _FilePath = value;
            }
        }

        /// <summary>
        /// Уникальный идентификатор.
        /// </summary>
        public string UID
        {
            get
            {
                return _UID;
            }

            set
            {
                _UID = value;
            }
        }

        /// <summary>
        /// Имя рекорда.
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Уникальный идентификатор родительского рекорда.
        /// </summary>
        public string ParentUID
        {
            get
            {
                return _ParentUID;
            }

            set
            {
                _ParentUID = value;
            }
        }

        /// <summary>
        /// Конструктор. Инициализирует объкт на основе данных ответа агента. Если ответ являлся пакетом ошибки, поля устанавливаются в значение null.
        /// </summary>
        /// <param name="sData">Принятые данные строки ответа.</param>
        /// <param name="iErrCode">Код ошибки при возникновении ошибки на этапе обработки запроса.</param>
        public PathRecordAnswerPacket(string sData, int iErrCode) : base(sData, iErrCode)
        {
            // For an error packet the base class has already recorded the error, and all four
            // fields stay null.
            if(IsErrorPacket)
            {
                return;
            }
            // An XML answer is kept whole in FilePath. UID is null and Name is the fixed
            // "XmlData", which is how callers can tell it from a path record.
            if (sData.StartsWith("<?xml"))
            {
                _FilePath = sData;
                _UID = null;
                _Name = "XmlData";
                return;
            }
            // Any other answer is read as '|'-separated fields in the form
            // path|uid|name[|parentuid]. For example, "C:\a|5|Rec" gives three fields, so
            // ParentUID stays null.
            string[] asSplitAnswers = sData.Split (new char []{ '|' });
            // With fewer than three fields the answer is not a path record, and all fields stay null.
            if (asSplitAnswers.Length < 3)
            {
                return;
            }

              _FilePath = asSplitAnswers [0];
              _UID = asSplitAnswers [1];
              _Name = asSplitAnswers [2];
            // ParentUID is set only when there are exactly four fields. With any other count it
            // stays null.
            if(asSplitAnswers.Length == 4)
            {
                _ParentUID = asSplitAnswers [3];
            }
        }
    }
}
