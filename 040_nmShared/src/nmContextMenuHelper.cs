/*
 * Hides context-menu separators that would not sit between visible items, for both
 * ContextMenuStrip and the older ContextMenu. It also finds a top-level item by its exact text.
 * SetSeparatorsVisible walks the items top to bottom and fixes each separator in turn, so a
 * separator hidden earlier counts as unavailable for later ones.
 */
using System;
using System.Windows.Forms;

using nmShared;
using nmSharedConst;

namespace nmShared
{
    /// <summary>
    /// класс для мелких фунций для работы с контекстным меню
    /// </summary>
    public class nmContextMenuHelper
    {
        /// <summary>
        /// Strip items are separators by type; classic MenuItem separators are recognised by the
        /// text "-".
        /// </summary>
        private static bool IsSeparator(ToolStripItem mni)
        {
            return mni is ToolStripSeparator;
        }

        private static bool IsSeparator(MenuItem mni)
        {
            return "-" == mni.Text;
        }

        /// <summary>
        /// правит видимость сепаратора в соответствии с его положением и видимостью пунктов меню
        /// </summary>
        /// <param name="mnu"></param>
        /// <param name="nmiSeparator"></param>
        private static void SetSeparatorVisible(ContextMenuStrip mnu, ToolStripItem nmiSeparator)
        {
            bool bExistsPrevNotSeparatorVisible = false;
            bool bExistsNextNotSeparatorVisible = false;
            int nSepIdx = mnu.Items.IndexOf(nmiSeparator);
            for (int i = nSepIdx - 1; i >= 0; i--)
            {
                ToolStripItem mni = mnu.Items[i];
                // Available is used rather than Visible, since Visible reads false whenever the
                // menu itself is not shown.
                if (mni.Available == false)
                    continue;
                bExistsPrevNotSeparatorVisible = !IsSeparator(mni);
                break;
            }

            if (bExistsPrevNotSeparatorVisible == true)
                for (int i = nSepIdx + 1; i < mnu.Items.Count; i++)
                {
                    ToolStripItem mni = mnu.Items[i];
                    if (IsSeparator(mni))
                        break;
                    bExistsNextNotSeparatorVisible = mni.Available;
                    if (bExistsNextNotSeparatorVisible)
                        break;
                }

            nmiSeparator.Visible = bExistsPrevNotSeparatorVisible && bExistsNextNotSeparatorVisible;
        }

        /// <summary>
        /// Задает видимость сепаратора в зависимости от положения и видимости остальных пунктов меню
        /// </summary>
        /// <param name="mnu"></param>
        /// <param name="nmiSeparator"></param>
        private static void SetSeparatorVisible(ContextMenu mnu, MenuItem nmiSeparator)
        {
            bool bExistsPrevNotSeparatorVisible = false;
            bool bExistsNextNotSeparatorVisible = false;
            for (int i = nmiSeparator.Index - 1; i >= 0; i--)
            {
                MenuItem mni = mnu.MenuItems[i];
                if (mni.Visible == false)
                    continue;
                bExistsPrevNotSeparatorVisible = !IsSeparator(mni);
                break;
            }

            if (bExistsPrevNotSeparatorVisible == true)
                for (int i = nmiSeparator.Index + 1; i <mnu.MenuItems.Count; i++)
                {
                    MenuItem mni = mnu.MenuItems[i];
                    if (IsSeparator(mni))
                        break;
                    bExistsNextNotSeparatorVisible = mni.Visible;
                    if (bExistsNextNotSeparatorVisible)
                        break;
                }

            nmiSeparator.Visible = bExistsPrevNotSeparatorVisible && bExistsNextNotSeparatorVisible;
        }
  
        public static void SetSeparatorsVisible(ContextMenuStrip mnu)
        {
            foreach (ToolStripItem mni in mnu.Items)
                if (IsSeparator(mni))
                    SetSeparatorVisible(mnu, mni);
        }

        public static void SetSeparatorsVisible(ContextMenu mnu)
        {
            foreach (MenuItem mni in mnu.MenuItems)
                if (IsSeparator(mni))
                    SetSeparatorVisible(mnu, mni);
        }

        /// <summary>
        /// Returns the first top-level item whose text matches exactly, case included, or null;
        /// submenus are not searched.
        /// </summary>
        public static ToolStripItem ItemByText(ContextMenuStrip mnu, string sText)
        {
            foreach (ToolStripItem mni in mnu.Items)
                if (sText == mni.Text)
                    return mni;


            return null;
        }

        public static MenuItem ItemByText(ContextMenu mnu, string sText)
        {
            foreach (MenuItem mni in mnu.MenuItems)
                if (sText == mni.Text)
                    return mni;


            return null;
        }
    }
}
