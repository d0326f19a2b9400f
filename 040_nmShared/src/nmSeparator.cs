/*
 * Converts between separator captions and separator strings, both defined in nmSeparatorConst, for
 * comma, point, semicolon, space and tab. Matching uses plain string equality and the first hit
 * wins. The two directions handle unknown input differently: FromCaption returns null, while
 * ToCaption returns the "other" caption. An unknown value therefore maps to the "other" caption,
 * which FromCaption then turns into null.
 */
using nmSharedConst;

namespace nmShared
{
    public class nmSeparator
    {
        public static string FromCaption(string sCaption)
        {
            if (nmSeparatorConst.csSeparatorCaptionComma == sCaption)
                return nmSeparatorConst.csSeparatorComma;
            if (nmSeparatorConst.csSeparatorCaptionPoint == sCaption)
                return nmSeparatorConst.csSeparatorPoint;
            if (nmSeparatorConst.csSeparatorCaptionSemicolon == sCaption)
                return nmSeparatorConst.csSeparatorSemicolon;
            if (nmSeparatorConst.csSeparatorCaptionSpace == sCaption)
                return nmSeparatorConst.csSeparatorSpace;
            if (nmSeparatorConst.csSeparatorCaptionTab == sCaption)
                return nmSeparatorConst.csSeparatorTab;

            // Any caption not among the five, including null, gives null.
            return null;
        }

        public static string ToCaption(string sValue)
        {
            if (nmSeparatorConst.csSeparatorComma == sValue)
                return nmSeparatorConst.csSeparatorCaptionComma;
            if (nmSeparatorConst.csSeparatorPoint == sValue)
                return nmSeparatorConst.csSeparatorCaptionPoint;
            if (nmSeparatorConst.csSeparatorSemicolon == sValue)
                return nmSeparatorConst.csSeparatorCaptionSemicolon;
            if (nmSeparatorConst.csSeparatorSpace == sValue)
                return nmSeparatorConst.csSeparatorCaptionSpace;
            if (nmSeparatorConst.csSeparatorTab == sValue)
                return nmSeparatorConst.csSeparatorCaptionTab;

            // Any other value, including null, is labelled with the shared "other" caption rather
            // than null.
            return nmSeparatorConst.csSeparatorCaptionOther;
        }
    }
}
