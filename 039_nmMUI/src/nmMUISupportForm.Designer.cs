namespace nmMUI
{
    public partial class nmMUISupportForm : nmMUI.nmMUISupportHelp
    {
        public class iosoProjParamsGridCtl
        {
            public readonly static string colAlignType_HeaderText = "По левому краю";
            public readonly static string colDataType_HeaderText = "Тип данных";
            public readonly static string colDelimiter_HeaderText = "Разделители";
            public readonly static string colDesc_HeaderText = "Описание";
            public readonly static string colFieldNumber_HeaderText = "Номер поля";
            public readonly static string colFile_HeaderText = "Файл";
            public readonly static string colFirstPos_HeaderText = "Первая позиция";
            public readonly static string colFormat_HeaderText = "Формат";
            public readonly static string colLeaderPlus_HeaderText = "Знак полож_числа";
            public readonly static string colLength_HeaderText = "Длина";
            public readonly static string colLineNumber_HeaderText = "Номер строки";
            public readonly static string colLinked_HeaderText = "Связан с файлом";
            public readonly static string colModel_HeaderText = "Модель";
            public readonly static string colName_HeaderText = "Параметр";
            public readonly static string colNumber_HeaderText = "№";
            public readonly static string colNumericOnly_HeaderText = "Только цифры";
            public readonly static string colPosType_HeaderText = "Способ привязки";
            public readonly static string colPrecision_HeaderText = "Точность";
            public readonly static string colPredefinedValue_HeaderText = "Значение";
            public readonly static string colRefPoint_HeaderText = "Ссылочная строка";
            public readonly static string colType_HeaderText = "Тип передачи";

            public readonly static string colDataType_CellValue_Text = "текст";
            public readonly static string colDataType_CellValue_Numeric = "число";
        }
    }
}
