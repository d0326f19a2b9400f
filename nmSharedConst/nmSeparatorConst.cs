// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmSeparatorConst
    {
        public const string csSeparatorComma = ",";
        public const string csSeparatorPoint = ".";
        public const string csSeparatorSemicolon = ";";
        public const string csSeparatorSpace = " ";
        public const string csSeparatorTab = "\t";
        public const string csSeparatorDefault = csSeparatorSemicolon;
        public const string csSeparatorCaptionComma = "Comma";
        public const string csSeparatorCaptionPoint = "Point";
        public const string csSeparatorCaptionSemicolon = "Semicolon";
        public const string csSeparatorCaptionSpace = "Space";
        public const string csSeparatorCaptionTab = "Tab";
        public const string csSeparatorCaptionOther = "Other";
        public const string csSeparatorCaptionDefault = csSeparatorCaptionSemicolon;
    }
}
