/*
 * Wraps a FontFamily so that ToString yields the family name, or null when none is held; the
 * property can swap the wrapped family later.
 */
using System.Drawing;

namespace nmShared
{
    /// <summary>
    /// врапер для шрифта
    /// </summary>
    public class nmFontFamily
    {
        protected FontFamily m_fntFamily;

        public nmFontFamily(FontFamily fntFamily)
        {
            m_fntFamily = fntFamily;
        }

        public FontFamily FontFamily
        {
            get
            {
                return m_fntFamily;
            }
            set
            {
                m_fntFamily = value;
            }
        }

        public override string ToString()
        {
            if (m_fntFamily != null)
                return m_fntFamily.Name;
            return null;
        }
    }
}
