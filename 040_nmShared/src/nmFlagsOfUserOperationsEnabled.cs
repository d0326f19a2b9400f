using System;

namespace nmShared
{
    [Serializable]
    public enum nmFlagsOfUserOperationsEnabled
    {
        None = 0x0000,
        Insert = 0x0001,
        Delete = 0x0002,
        Edit = 0x0004,
        Sort = 0x0008,
        Resize = 0x0010,
        Copy = 0x0020,
        Paste = 0x0040,
        Orientation = 0x0080,
        Columns = 0x0100,
        Filters = 0x0400,
        Hide = 0x0800,
        Move = 0x1000,
        RowsDelete = 0x2000, //может ли пользователь удалять сроки - для таблиц типа вход/выход
        HideBackColor = 0x4000, //скрывать ли цвет фона (фон по полю "ToolTip")
        /// <summary>
        /// Composites are built with +, which equals | only while the parts share no bits. All
        /// leaves out HideBackColor.
        /// </summary>
        InsertDelete = Insert + Delete, //0x0003
        CopyPaste = Copy + Paste, //0x0060
        FullEdit = InsertDelete + Edit + CopyPaste, //0x0067
        All = Sort + Resize + CopyPaste + Orientation + Columns + Filters + Hide + Move + RowsDelete + InsertDelete + Edit, //0x3DFF
    }
}
